using UnityEngine;

public class TSAsteroid : MonoBehaviour
{
	public float minAsteroidSize = 0.5f;
	public float maxAsteroidSize = 1.5f;
	public float hitpoints = 1f;

	// Counted while in play, so that the controller keeps to its asteroid cap.
	void OnEnable ()
	{
		TSGameController.s_Instance.asteroidCounter++;
	}

	void OnDisable ()
	{
		TSGameController.s_Instance.asteroidCounter--;
	}
}
