/*
 * Declares a static game-over event, which C# lets only this class raise.
 */
using UnityEngine;
using System;

public class PlayerScript : MonoBehaviour
{
	public static event Action OnGameOver;
}
