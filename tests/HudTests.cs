/*
 * Xunit tests of HudScript on the example scene. Load wipes PlayerPrefs and resets timeScale, the
 * loaded level name and the mode, level and shown XP level in Constants, then builds a fresh
 * scene. A test then calls handlers directly or through SendMessage and advances time with
 * Engine.Run. Because all this state is static, the second part of a test that loads twice starts
 * from the reset values, while statics that Load leaves alone, such as the promo flags and
 * lastSurvKilled, carry over.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HudTests
{
	HudScript hud;

	void Load(Constants.GAME_MODE mode = Constants.GAME_MODE.ESCAPE, int level = 1)
	{
		// With the store empty, energy reads as 5, the escape and riot levels read as 1, and cash
		// and XP read as 0.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.loadedLevelName = null;
		Constants.SelectedGameMode = mode;
		Constants.Selected_Level = level;
		// Constants.level is read from saved XP only once, when Constants is first used; 1 matches
		// XP 0, since 0 / 100 + 1 = 1.
		Constants.level = 1;
		hud = Program.LoadScene();
	}

	bool In(AnimateTweenUsingPositionArray panel)
	{
		// Only an exact match counts, so a panel that is still tweening is not in.
		return panel.transform.localPosition.Equals(panel.positions[0]);
	}

	void Press(string handler)
	{
		// The handler is found by name, private ones too, on each component of the HUD object; the
		// 1.1 s run, 55 frames of 0.02 s, gives the tweens and delayed calls it starts time to
		// finish.
		hud.gameObject.SendMessage(handler);
		Engine.Run(1.1f);
	}

	[Fact]
	public void HudStartBringsInTheMissionScreen()
	{
		Load();
		Engine.Run(1);
		Assert.True(In(hud.MissionScreen));
		Assert.False(hud.hudItems.activeSelf);
		Assert.Equal("0", hud.txtCash.text);
		Assert.True(hud.timepanel.activeSelf);
		Load(Constants.GAME_MODE.SURVIVAL);
		Assert.False(hud.timepanel.activeSelf);
	}

	[Fact]
	public void MissionBriefingNamesTheNight()
	{
		Load(level: 4);
		hud.setMissionDetailText("Get out");
		Assert.Equal("Get out", hud.missionDetail.text);
		// The expected night label has two spaces before the number.
		Assert.Equal("Night  4", hud.missionDetail1.text);
	}

	[Fact]
	public void MissionContinueStartsPlay()
	{
		Load();
		Press("onMissionContinuePressed");
		Assert.False(In(hud.MissionScreen));
		Assert.True(hud.hudItems.activeSelf && hud.spawnManager.survival_mode_started);
		Assert.True(Array.TrueForAll(hud.spawnManager.enemies, e => e.activeSelf));
		// The countdown reads 01:00 when play starts, so after the 1.1 s of Press it reads 00:59.
		Assert.Equal("00:59", hud.timerText.text);
		Load(Constants.GAME_MODE.SURVIVAL);
		Press("onMissionContinuePressed");
		Assert.Null(hud.timerText.text);
	}

	[Fact]
	public void CountdownFailsTheLevelUnlessWon()
	{
		Load();
		hud.onMissionContinuePressed();
		Assert.Equal("01:00", hud.timerText.text);
		Engine.Run(30);
		Assert.Equal("00:30", hud.timerText.text);
		// The bar's width is the fraction of time left: 30 s of 60 gives 0.5.
		Assert.InRange(hud.TimerSprite.ClipRect.width, 0.49f, 0.51f);
		// 61.5 s in all passes the 60 s limit, so the loss sound plays.
		Engine.Run(31.5f);
		Assert.True(hud.playerLoose.isPlaying);
		Load();
		hud.onMissionContinuePressed();
		hud.lvlComplete(true);
		Engine.Run(65);
		Assert.False(hud.playerLoose.isPlaying);
	}

	[Fact]
	public void TimePickupExtendsTheCountdown()
	{
		Load();
		hud.onMissionContinuePressed();
		hud.onTimePicked(10);
		Engine.Run(1);
		// 60 + 10 - 1 = 69 s, shown as 01:09.
		Assert.Equal("01:09", hud.timerText.text);
	}

	[Fact]
	public void CashPickupsAddUp()
	{
		Load();
		hud.onCashPicked(50);
		hud.onCashPicked(70);
		Assert.Equal("120", hud.txtCash.text);
	}

	[Fact]
	public void HealthPickupHealsOnlyALivingHurtPlayer()
	{
		Load();
		HealthController player = hud.player.GetComponent<HealthController>();
		player.health = 50;
		hud.onHealthPicked(20);
		Assert.Equal(70, player.health);
		// The bar shows the health lost: 1 - 70 / 100 = 0.3.
		Assert.Equal(0.3f, hud.healthBar.Value, 3);
		player.health = 100;
		hud.onHealthPicked(20);
		Assert.Equal(100, player.health);
		player.health = 0;
		hud.onHealthPicked(20);
		Assert.Equal(0, player.health);
		Assert.Equal(1, hud.healthBar.Value);
	}

	[Fact]
	public void PlayerHitFillsTheBarAndFailsAtZero()
	{
		Load();
		hud.onPlayerHit(60, 100);
		// 60 of 100 gives 1 - 0.6 = 0.4 with green still full; at 40 of 100 the bar turns red.
		Assert.Equal(0.4f, hud.healthBar.Value, 3);
		Assert.Equal(1, hud.healthBar.GetComponent<tk2dRadialSprite>().color.g);
		hud.onPlayerHit(40, 100);
		Assert.Equal(Color.red, hud.healthBar.GetComponent<tk2dRadialSprite>().color);
		hud.onPlayerHit(0, 100);
		Assert.True(hud.playerLoose.isPlaying);
		Load(Constants.GAME_MODE.SURVIVAL);
		PreferenceManager.setSurvivalMax(9);
		Constants.lastSurvKilled = 7;
		hud.onPlayerHit(0, 100);
		// A survival death saves the kill count as the last score, and as the best only when it
		// beats the stored 9.
		Assert.Equal(7, PreferenceManager.getSurvLast());
		Assert.Equal(9, PreferenceManager.getSurvivalMax());
		Constants.lastSurvKilled = 12;
		hud.onPlayerHit(0, 100);
		Assert.Equal(12, PreferenceManager.getSurvivalMax());
	}

	[Fact]
	public void GameOverRunsTheKillCamThenTheResult()
	{
		Load();
		hud.onMissionContinuePressed();
		AIController enemy = hud.spawnManager.enemies[1].GetComponent<AIController>();
		StringWriter log = new StringWriter();
		// The stub's Debug.Log writes to Console, so redirecting Console captures the logged
		// screen and event names.
		Console.SetOut(log);
		hud.gameOver();
		Assert.True(hud.playerLoose.isPlaying && !hud.BGMusic.isPlaying && enemy.hudOverride);
		Assert.Equal(enemy.defaultLocation, enemy.transform.localPosition);
		Assert.Equal(0.1f, Time.timeScale);
		// At timeScale 0.1, each 0.02 s frame advances scaled time by only 0.002 s.
		Engine.Run(5.1f);
		hud.onPlayerHit(0, 100);
		Assert.Equal(1, Time.timeScale);
		Assert.False(hud.levelFailComplete.activeSelf);
		Engine.Run(3.5f);
		Assert.True(hud.levelFailComplete.activeSelf);
		Assert.False(hud.player.GetComponent<CharacterController>().enabled);
		Assert.Contains("ModeScreen:EscapeMission1:Fail", log.ToString());
		Assert.Contains("event EscapeMission1:Fail", log.ToString());
	}

	[Fact]
	public void LevelCompleteSavesCashXPAndProgress()
	{
		Load();
		PreferenceManager.setXP(90);
		EnergyManager.UseEnergy();
		hud.onCashPicked(150);
		hud.lvlComplete(true);
		Assert.Equal(200, PreferenceManager.getPlayerCash());
		// The test expects 200 cash saved from 150 picked up, and 90 XP raised to 110; 110 / 100 +
		// 1 = 2 is above the shown level 1, so the level-up panel shows 2.
		Assert.Equal(110, PreferenceManager.getXP());
		hud.lvlComplete(true);
		Assert.Equal(2, PreferenceManager.getEscapeLevel());
		Engine.Run(3);
		Assert.True(In(hud.LevelUp) && hud.levelFailComplete.activeSelf);
		Assert.Equal("2", hud.levelUpScreenVal.text);
		Assert.Equal(5, EnergyManager.Energy);
		Load(Constants.GAME_MODE.RIOT, 2);
		hud.lvlComplete(false);
		// Completing riot level 2 while the saved riot level is 1 leaves it at 1; completing level
		// 1 moves it to 2 and leaves the escape level alone.
		Assert.Equal(1, PreferenceManager.getRiotLevel());
		Constants.Selected_Level = 1;
		hud.lvlComplete(false);
		Assert.Equal(2, PreferenceManager.getRiotLevel());
		Assert.Equal(1, PreferenceManager.getEscapeLevel());
	}

	[Fact]
	public void RatePromptComesAtLevelsTwoAndFiveUntilRated()
	{
		Load();
		// XP 100, 200 and 400 give XP levels 2, 3 and 5; the prompt comes at levels 2 and 5 only.
		PreferenceManager.setXP(100);
		Press("OnLevelUpContinuePressed");
		Assert.True(In(hud.RateUs));
		Press("RateUsLATER");
		Assert.False(In(hud.RateUs) || PreferenceManager.HasRatedUs);
		PreferenceManager.setXP(200);
		Press("OnLevelUpContinuePressed");
		Assert.False(In(hud.RateUs));
		PreferenceManager.setXP(400);
		Press("OnLevelUpContinuePressed");
		Assert.True(In(hud.RateUs));
		Press("RateUsNO");
		Assert.True(PreferenceManager.HasRatedUs && !In(hud.RateUs));
		Press("OnLevelUpContinuePressed");
		Assert.False(In(hud.RateUs));
		PreferenceManager.HasRatedUs = false;
		Press("RateUsYES");
		Assert.True(PreferenceManager.HasRatedUs);
	}

	[Fact]
	public void PauseStopsTheCountdownAndBackHidesTheFireButtons()
	{
		Load();
		hud.onMissionContinuePressed();
		hud.OnPausePressed();
		// Pause sets timeScale to 0, so every frame's deltaTime is 0 and the countdown holds at
		// 01:00.
		Engine.Run(3);
		Assert.Equal("01:00", hud.timerText.text);
		Assert.True(hud.pausePanel.activeSelf && !hud.hudItems.activeSelf);
		hud.OnResumePressed();
		Engine.Run(1);
		Assert.Equal("00:59", hud.timerText.text);
		Assert.True(hud.hudItems.activeSelf && !hud.pausePanel.activeSelf);
		hud.onBackPause();
		Assert.True(hud.pausePanel.activeSelf && !hud.fireButtons.activeSelf && Time.timeScale == 0);
	}

	[Fact]
	public void MenuUnlocksModesShowsTheAdAndLoads()
	{
		Load();
		PreferenceManager.setEscapeLevel(3);
		hud.OnMenuPressed();
		// An escape level of 3 does not unlock riot, 4 does, and a riot level of 4 unlocks
		// survival.
		Assert.Equal(0, PreferenceManager.getriotUnlocked());
		Engine.Run(0.5f);
		Assert.Null(Application.loadedLevelName);
		Engine.Run(0.6f);
		Assert.Equal("Menu", Application.loadedLevelName);
		PreferenceManager.setEscapeLevel(4);
		hud.OnMenuPressed();
		Assert.True(PreferenceManager.getriotUnlocked() == 1 && PreferenceManager.getSurvUnlocked() == 0);
		PreferenceManager.setRiotLevel(4);
		Constants.retryWithPromoTank = true;
		hud.OnMenuPressed();
		Engine.Run(0.1f);
		Assert.Equal(1, PreferenceManager.getSurvUnlocked());
		Assert.True(Constants.hasPlayedWithPromo && !Constants.retryWithPromoTank);
	}

	[Fact]
	public void NextSpendsEnergyOnTheNextLevel()
	{
		Load();
		hud.onNextPressed();
		Engine.Run(1.1f);
		Assert.Equal("office environment", Application.loadedLevelName);
		Assert.Equal(2, Constants.Selected_Level);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlocked2"));
		// Next from level 1 loads the office scene at level 2, unlocks level 2 and spends one
		// energy, taking it from 5 to 4.
		Assert.Equal(4, EnergyManager.Energy);
		Load(level: 21);
		hud.onNextPressed();
		Engine.Run(1.1f);
		// No energy is spent when leaving level 21, nor when the saved escape level of 4 is ahead
		// of the selected level.
		Assert.Equal(5, EnergyManager.Energy);
		Load();
		PreferenceManager.setEscapeLevel(4);
		hud.onNextPressed();
		Engine.Run(1.1f);
		Assert.Equal(5, EnergyManager.Energy);
		Load();
		for (int i = 0; i < 5; i++)
			EnergyManager.UseEnergy();
		hud.onNextPressed();
		Engine.Run(1.1f);
		// With no energy left, Next goes to the menu and the level stays at 1.
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Constants.Selected_Level);
	}

	[Fact]
	public void RetrySpendsEnergyOnTheSameLevel()
	{
		Load();
		Press("onRetryPressed");
		Assert.Equal("office environment", Application.loadedLevelName);
		Assert.Equal(4, EnergyManager.Energy);
		for (int i = 0; i < 4; i++)
			EnergyManager.UseEnergy();
		Press("onRetryPressed");
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
