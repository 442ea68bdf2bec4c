/*
 * A turret bullet that other code can remove at once through ForceDestruction.
 */
using UnityEngine;

public class TSTurretBullet : MonoBehaviour
{
	public void ForceDestruction ()
	{
		Destroy(gameObject);
	}
}
