using UnityEngine;

public class TSEnemy : MonoBehaviour
{
	// Counted in when it appears; a kill (survival mode) or a forced removal counts it out.
	void OnEnable ()
	{
		TSGameController.s_Instance.enemyCounter++;
	}

	/// <summary>
	/// Removes the enemy with no kill counted.
	/// </summary>
	public void ForceDestroyEnemy ()
	{
		TSGameController.s_Instance.enemyCounter--;
		Destroy(gameObject);
	}
}
