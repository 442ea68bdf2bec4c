// Stand-in for the animated text plug-in's EffectManager, the banner over the play zone: nothing
// is drawn here, so playing the animation logs its text.
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	public float m_character_size = 1f;
	public float m_animation_speed_factor = 1f;
	public string m_text = string.Empty;

	/// <summary>
	/// From PlayAnimation until SetEndState or ResetAnimation.
	/// </summary>
	public bool Playing { get; private set; }

	public void SetText (string text, bool forceUpdate)
	{
		m_text = text;
	}

	public void ResetAnimation ()
	{
		Playing = false;
	}

	public void PlayAnimation (float delay)
	{
		Playing = true;
		Debug.Log("Banner: " + m_text);
	}

	public void SetEndState ()
	{
		Playing = false;
	}
}
