/*
 * Counts lifeTime down each frame and destroys the object once it falls below zero.
 */
using UnityEngine;

public class EGSWDemo_Capsule_Script : MonoBehaviour {
	public float lifeTime = 10f;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		lifeTime -= Time.deltaTime;
		if (lifeTime < 0f) Destroy(gameObject);
	}
}
