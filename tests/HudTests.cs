using UnityEngine;
using Xunit;

public class HudTests
{
	HudScript hud;

	void Load(Constants.GAME_MODE mode = Constants.GAME_MODE.ESCAPE, int level = 1)
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.loadedLevelName = null;
		Constants.SelectedGameMode = mode;
		Constants.Selected_Level = level;
		Constants.level = 1;
		Constants.retryWithPromoTank = false;
		hud = Program.LoadScene();
	}

	[Fact]
	public void HudStartBringsInTheMissionScreen()
	{
		Load();
		Engine.Run(1);
		Assert.Equal(hud.MissionScreen.positions[0], hud.MissionScreen.transform.localPosition);
		Assert.False(hud.hudItems.activeSelf);
		Assert.Equal("0", hud.txtCash.text);
		Assert.True(hud.timepanel.activeSelf);
		Load(Constants.GAME_MODE.SURVIVAL);
		Assert.False(hud.timepanel.activeSelf);
	}
}
