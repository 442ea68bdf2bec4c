using UnityEngine;

/// <summary>
/// A power-up dropped in the play zone.
/// </summary>
public class TSPickup : MonoBehaviour
{
	public int type;
	public int amount;
	public int flyingDir;

	public void InitPowerUpContent (int type, int amount, int flyingDir)
	{
		this.type = type;
		this.amount = amount;
		this.flyingDir = flyingDir;
		Debug.Log("Power-up " + type + " dropped");
	}

	public void ForceDestroyPowerUp ()
	{
		Destroy(gameObject);
	}
}
