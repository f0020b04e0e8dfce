/*
 * Holds the enemy objects and a survival flag; EnableEnemies activates each enemy, which wakes its
 * scripts.
 */
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
	public bool survival_mode_started;
	public GameObject[] enemies;

	public void EnableEnemies()
	{
		foreach (GameObject enemy in enemies)
			enemy.SetActive(true);
	}
}
