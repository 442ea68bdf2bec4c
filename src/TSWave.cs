using UnityEngine;

/// <summary>
/// One wave of enemies, an asset set up in the editor.
/// </summary>
public class TSWave : ScriptableObject
{
	public int nEnemies;
	public float timeToWaitFirstSpawn;
	public float spawnEnemyRateMin;
	public float spawnEnemyRateMax;

	/// <summary>
	/// The weight of each enemy type; all 0 brings the boss frigate.
	/// </summary>
	public int[] enemyProb;
}
