// The start: does the engine's part for HudScript. It loads the level scene, then takes typed lines:
// wait S, health N, kills N, or a HudScript method with its arguments.
using System;
using System.Reflection;
using UnityEngine;

public class Program
{
	/// <summary>
	/// The one HudScript of the current scene: each LoadScene call replaces it, and Do and
	/// PrintState act on the scene that loaded last.
	/// </summary>
	static HudScript hud;

	/// <summary>
	/// The new object starts active, so AddComponent wakes a script type at once and sends its
	/// OnEnable and Start.
	/// </summary>
	static T Make<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Make(string name, bool active)
	{
		GameObject made = new GameObject(name);
		made.SetActive(active);
		return made;
	}

	// Position 0 shows a panel, position 1 hides it; it starts hidden.
	static AnimateTweenUsingPositionArray Panel(string name)
	{
		AnimateTweenUsingPositionArray panel = Make<AnimateTweenUsingPositionArray>(name);
		panel.positions = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 20, 0) };
		panel.transform.localPosition = panel.positions[1];
		return panel;
	}

	public static HudScript LoadScene()
	{
		// Disables and drops the objects and routines of the previous scene first, so loading
		// again, as each test does, leaves nothing of the old scene running.
		Engine.Clear();
		// The HUD object stays inactive while its fields are filled, so HudScript gets no OnEnable
		// or Start until SetActive(true) at the end, when every reference it reads has been set.
		GameObject hudObject = Make("HUD", false);
		hud = hudObject.AddComponent<HudScript>();
		hud.timerText = Make<TextMesh>("Timer Text");
		hud.txtCash = Make<TextMesh>("Cash Text");
		hud.missionDetail = Make<TextMesh>("Mission Detail");
		hud.missionDetail1 = Make<TextMesh>("Mission Night");
		hud.levelUpScreenVal = Make<TextMesh>("Level Up Value");
		hud.TimerSprite = Make<tk2dClippedSprite>("Timer Sprite");
		hud.healthBar = Make<tk2dUIProgressBar>("Health Bar");
		// The radial sprite sits on the bar's own object, because PrintState and the tests reach
		// it through healthBar.GetComponent.
		hud.healthBar.gameObject.AddComponent<tk2dRadialSprite>();
		hud.playerWin = Make<AudioSource>("Win Sound");
		hud.playerLoose = Make<AudioSource>("Loss Sound");
		hud.BGMusic = Make<AudioSource>("Music");
		// The music starts out playing, so a later isPlaying check shows whether the HUD stopped
		// it.
		hud.BGMusic.Play();
		hud.timepanel = Make("Timer Panel", true);
		hud.hudItems = Make("Hud Items", true);
		hud.pausePanel = Make("Pause Panel", false);
		hud.fireButtons = Make("Fire Buttons", true);
		hud.levelFailComplete = Make("Level Fail Complete", false);
		hud.cameraEffect = Make("Kill Cam", false);
		hud.player = Make("Player", true);
		hud.player.tag = Constants.TANK3D_TAG_PLAYER;
		hud.player.AddComponent<CharacterController>();
		HealthController health = hud.player.AddComponent<HealthController>();
		health.health = health.TotalHealth = 100;
		hud.spawnManager = Make<EnemySpawnManager>("Spawn Manager");
		// Two enemies that stay inactive until something activates them; their default locations
		// are (0, 0, 30) and (10, 0, 30).
		hud.spawnManager.enemies = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject enemy = hud.spawnManager.enemies[i] = Make("Enemy " + i, false);
			enemy.tag = Constants.TANK3D_TAG_ENEMY;
			enemy.AddComponent<AIController>().defaultLocation = new Vector3(10 * i, 0, 30);
		}
		// A separate active object tagged CashBonus, with a value of 50.
		Bonus bonus = Make<Bonus>("Cash Bonus");
		bonus.gameObject.tag = "CashBonus";
		bonus.value = 50;
		hud.MissionScreen = Panel("Mission Screen");
		hud.LevelUp = Panel("Level Up");
		hud.RateUs = Panel("Rate Us");
		// Activating the HUD last wakes HudScript with the whole scene already in place.
		hudObject.SetActive(true);
		return hud;
	}

	public static void Main(string[] args)
	{
		// The first argument picks the mode by name, ignoring case, so riot gives RIOT; an unknown
		// name throws here, before the loop, and ends the program.
		if (args.Length > 0)
			Constants.SelectedGameMode = (Constants.GAME_MODE)Enum.Parse(typeof(Constants.GAME_MODE), args[0], true);
		if (args.Length > 1)
			Constants.Selected_Level = int.Parse(args[1]);
		LoadScene();
		PrintState();
		string line;
		// Reads until input ends and skips blank lines; the state is printed after every command,
		// including one that failed.
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "")
				continue;
			try
			{
				Do(line.Trim());
			}
			catch (Exception e)
			{
				// A failed command only prints its exception type and message, and the loop
				// carries on.
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
			}
			PrintState();
		}
	}

	static void Do(string line)
	{
		// Words are split on single spaces, so a double space yields an empty word; rest is
		// everything after the first word, trimmed.
		string[] words = line.Split(' ');
		string rest = line.Substring(words[0].Length).Trim();
		// The three keywords are checked before any HudScript method of the same name; wait S runs
		// S seconds of 0.02 s frames.
		if (words[0] == "wait")
			Engine.Run(float.Parse(rest));
		else if (words[0] == "health")
			hud.player.GetComponent<HealthController>().health = float.Parse(rest);
		else if (words[0] == "kills")
			Constants.lastSurvKilled = int.Parse(rest);
		else
		{
			// Private methods are found too; a method name with overloads makes GetMethod throw
			// AmbiguousMatchException.
			MethodInfo method = typeof(HudScript).GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				throw new MissingMethodException("HudScript has no method " + words[0]);
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			// A string parameter takes the whole rest of the line with its spaces, so
			// setMissionDetailText Get out passes Get out; any other parameter i is converted from
			// word i + 1, so onPlayerHit 60 100 gets 60 and 100, and too few words throw
			// IndexOutOfRangeException.
			for (int i = 0; i < values.Length; i++)
				values[i] = parameters[i].ParameterType == typeof(string) ? rest : Convert.ChangeType(words[i + 1], parameters[i].ParameterType);
			// DoNotWrapExceptions lets the loop report the method's own exception rather than a
			// TargetInvocationException.
			method.Invoke(hud, BindingFlags.DoNotWrapExceptions, null, values, null);
		}
	}

	static string Shown(GameObject panel)
	{
		return panel.activeSelf ? "on" : "off";
	}

	static string Place(AnimateTweenUsingPositionArray panel)
	{
		Vector3 at = panel.transform.localPosition;
		// The position must equal one of the two exactly; any point in between, as during a tween,
		// prints moving.
		return at.Equals(panel.positions[0]) ? "in" : at.Equals(panel.positions[1]) ? "out" : "moving";
	}

	static void PrintState()
	{
		// The timer bar prints its clip width to three places; the health bar prints red only for
		// exactly Color.red, and white for any other colour.
		Console.WriteLine("timer " + hud.timerText.text + " bar " + hud.TimerSprite.ClipRect.width.ToString("0.000")
			+ " | cash " + hud.txtCash.text + " | health " + hud.player.GetComponent<HealthController>().health
			+ " bar " + hud.healthBar.Value.ToString("0.00") + (hud.healthBar.GetComponent<tk2dRadialSprite>().color.Equals(Color.red) ? " red" : " white")
			+ " | hud " + Shown(hud.hudItems) + " fire " + Shown(hud.fireButtons) + " pause " + Shown(hud.pausePanel) + " result " + Shown(hud.levelFailComplete)
			+ " | mission " + hud.missionDetail1.text + " " + hud.missionDetail.text + " " + Place(hud.MissionScreen) + " levelup " + Place(hud.LevelUp) + " " + hud.levelUpScreenVal.text
			+ " rate " + Place(hud.RateUs) + " | timeScale " + Time.timeScale
			+ " move " + (hud.player.GetComponent<CharacterController>().enabled ? "on" : "off")
			+ " | loaded " + Application.loadedLevelName + " | saved cash " + PreferenceManager.getPlayerCash()
			+ " xp " + PreferenceManager.getXP() + " escape " + PreferenceManager.getEscapeLevel()
			+ " riot " + PreferenceManager.getRiotLevel() + " riotUnlocked " + PreferenceManager.getriotUnlocked()
			+ " survUnlocked " + PreferenceManager.getSurvUnlocked() + " survLast " + PreferenceManager.getSurvLast()
			+ " survBest " + PreferenceManager.getSurvivalMax() + " energy " + EnergyManager.Energy);
	}
}
