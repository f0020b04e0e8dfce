/*
 * Enemy state for the HUD: two flags, and a home position the enemy can snap back to.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
	public bool hudOverride, attacking;
	public Vector3 defaultLocation;

	public void MoveToDefaultLocation()
	{
		transform.localPosition = defaultLocation;
	}

	public void OnAttackEnd()
	{
		attacking = false;
	}
}
