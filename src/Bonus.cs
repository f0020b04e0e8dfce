/*
 * A component that holds an integer bonus amount.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
	public int value;
}
