/*
 * Holds a current and a total health value.
 */
using UnityEngine;

public class HealthController : MonoBehaviour
{
	public float health, TotalHealth;
}
