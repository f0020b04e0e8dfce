/*
 * Named getters and setters over integer PlayerPrefs keys for saved progress: the level of each
 * mode, unlock flags, survival kill counts, cash, XP and the rated flag. A getter with no default
 * returns 0 for a key that was never saved, while the escape and riot levels default to 1.
 */
using UnityEngine;

public class PreferenceManager
{
	public static int getEscapeLevel()
	{
		return PlayerPrefs.GetInt("EscapeLevel", 1);
	}

	public static void setEscapeLevel(int level)
	{
		PlayerPrefs.SetInt("EscapeLevel", level);
	}

	public static int getRiotLevel()
	{
		return PlayerPrefs.GetInt("RiotLevel", 1);
	}

	public static void setRiotLevel(int level)
	{
		PlayerPrefs.SetInt("RiotLevel", level);
	}

	public static int getriotUnlocked()
	{
		return PlayerPrefs.GetInt("RiotUnlocked");
	}

	public static void SetriotUnlocked()
	{
		PlayerPrefs.SetInt("RiotUnlocked", 1);
	}

	public static int getSurvUnlocked()
	{
		return PlayerPrefs.GetInt("SurvUnlocked");
	}

	public static void SetSurvUnlocked()
	{
		PlayerPrefs.SetInt("SurvUnlocked", 1);
	}

	public static int getSurvLast()
	{
		return PlayerPrefs.GetInt("SurvLast");
	}

	public static void setSurvLast(int kills)
	{
		PlayerPrefs.SetInt("SurvLast", kills);
	}

	public static int getSurvivalMax()
	{
		return PlayerPrefs.GetInt("SurvivalMax");
	}

	public static void setSurvivalMax(int kills)
	{
		PlayerPrefs.SetInt("SurvivalMax", kills);
	}

	public static void setLevelUnlocked(int level)
	{
		// The key is built from the number, so level 2 writes LevelUnlocked2.
		PlayerPrefs.SetInt("LevelUnlocked" + level, 1);
	}

	public static int getPlayerCash()
	{
		return PlayerPrefs.GetInt("PlayerCash");
	}

	public static void setPlayerCash(int cash)
	{
		PlayerPrefs.SetInt("PlayerCash", cash);
	}

	public static int getXP()
	{
		return PlayerPrefs.GetInt("XP");
	}

	public static void setXP(int xp)
	{
		PlayerPrefs.SetInt("XP", xp);
	}

	// One level each 100 XP, from level 1.
	public static int getXP_LEVEL()
	{
		// Integer division drops the remainder: XP 250 gives 250 / 100 + 1 = 3.
		return getXP() / 100 + 1;
	}

	public static bool HasRatedUs
	{
		// Only a stored 1 counts as rated.
		get { return PlayerPrefs.GetInt("HasRatedUs") == 1; }
		set { PlayerPrefs.SetInt("HasRatedUs", value ? 1 : 0); }
	}
}
