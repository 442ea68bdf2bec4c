// Stand-in for the native Android message box: there is no phone here, so the box is logged and
// stays open until the host taps OK.
using UnionAssets.FLE;
using UnityEngine;

public class AndroidMessage
{
	/// <summary>
	/// The box on screen, if any.
	/// </summary>
	public static AndroidMessage Open { get; private set; }

	public event EventHandlerFunction OnComplete;

	public static AndroidMessage Create (string title, string message)
	{
		Debug.Log("Message box: " + title + " - " + message);
		Open = new AndroidMessage();
		return Open;
	}

	public void Ok ()
	{
		Open = null;
		if (OnComplete != null)
			OnComplete();
	}
}
