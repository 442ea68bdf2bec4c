/*
 * The boss enemy holds its hit points and shooting state in public fields, logging each change,
 * and inherits TSEnemy's counting and forced removal.
 */
using UnityEngine;

/// <summary>
/// The boss frigate.
/// </summary>
public class TSFrigate : TSEnemy
{
	public int hitPoints;
	public bool shooting;

	public void SetFrigateHitPoints (int points)
	{
		hitPoints = points;
		Debug.Log("Boss frigate: " + points + " hit points");
	}

	public void StartShooting ()
	{
		shooting = true;
		Debug.Log("Boss frigate starts shooting");
	}

	public void StopShooting ()
	{
		shooting = false;
		Debug.Log("Boss frigate stops shooting");
	}
}
