using UnityEngine;

/// <summary>
/// One of the two ships.
/// </summary>
public class TSPlayer : MonoBehaviour
{
	public bool invulnerable;
	public bool shooting;

	private Vector3 startPosition;
	private Quaternion startRotation;

	void Awake ()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	/// <summary>
	/// Puts the ship back where it started.
	/// </summary>
	public void ResetShip ()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
	}

	public void SetInvunerable (bool value)
	{
		invulnerable = value;
	}

	public void InitShootingSystem ()
	{
		shooting = true;
		Debug.Log(name + " shoots");
	}
}
