/*
 * On any collision, spawns the explosion prefab, emits two sphere shock waves at the missile's
 * position (the second with a 0.2 delay), then destroys the missile.
 */
using UnityEngine;

namespace Jalvobex.Demo {
public class EGSWDemo_Missile_Script : MonoBehaviour {
	public GameObject explosionPrefab;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	void OnCollisionEnter(Collision collision)
	{
		Instantiate(explosionPrefab, transform.position, transform.rotation);
		EGSW.Emit(ShockWaveType.Sphere, transform.position, EGSW.MaxScale(10f), EGSW.Force(100f));
		EGSW.Emit(ShockWaveType.Sphere, transform.position, EGSW.MaxScale(10f), EGSW.Force(100f), EGSW.Delay(0.2f));

		Transform fireTransform = transform.Find("Capsule/Particle System");
		if (fireTransform != null)
		{
			// Unparenting keeps the particle object from being destroyed with the missile, so
			// particles already emitted can finish after Stop.
			fireTransform.parent = null;
			fireTransform.particleSystem.Stop();
		}

		Destroy(gameObject);
	}
}

}
