/// <summary>
/// Shared static game state: the selected mode and level, run counters and flags, the shown XP
/// level (read from PlayerPrefs when the class is first used), tag names, and the mode's display
/// name.
/// </summary>
public class Constants
{
	public enum GAME_MODE { ESCAPE, RIOT, SURVIVAL }

	public static GAME_MODE SelectedGameMode;
	public static int Selected_Level = 1, cashcollected, lastSurvKilled;
	public static bool isGameOver, retryWithPromoTank, hasPlayedWithPromo;
	// The XP level the player has already been shown.
	public static int level = PreferenceManager.getXP_LEVEL();

	public const string TANK3D_TAG_PLAYER = "Player", TANK3D_TAG_ENEMY = "Enemy";

	public static string Return_Game_Mode()
	{
		// Indexed by enum order, so ESCAPE gives Escape and SURVIVAL gives Survival.
		return new string[] { "Escape", "Riot", "Survival" }[(int)SelectedGameMode];
	}
}
