using UnityEngine;

/// <summary>
/// Shakes the camera about its rest place while shake is above 0; the amount dies away in a second
/// per unit.
/// </summary>
public class TSCameraShake : MonoBehaviour
{
	public float shake;

	private Vector3 restPosition;

	void Awake ()
	{
		restPosition = transform.position;
	}

	void Update ()
	{
		if (shake > 0)
		{
			transform.position = restPosition + new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake), Random.Range(-shake, shake));
			shake -= Time.deltaTime;
		}
		else
		{
			shake = 0;
			transform.position = restPosition;
		}
	}
}
