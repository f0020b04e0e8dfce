/*
 * Play energy kept in PlayerPrefs under Energy: a value that was never saved reads as the full 5,
 * each play costs 1, and FillEnergy puts it back to 5.
 */
using UnityEngine;

public class EnergyManager
{
	const int MaxEnergy = 5, EnergyPerPlay = 1;

	public static int Energy
	{
		get { return PlayerPrefs.GetInt("Energy", MaxEnergy); }
		private set { PlayerPrefs.SetInt("Energy", value); }
	}

	public static bool HasEnoughEnergyToPlay()
	{
		return Energy >= EnergyPerPlay;
	}

	public static void UseEnergy()
	{
		Energy -= EnergyPerPlay;
	}

	public static void FillEnergy()
	{
		Energy = MaxEnergy;
	}
}
