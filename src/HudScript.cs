/*
 * Runs the in-game HUD and the end-of-level flow. It starts on a mission screen, and the continue
 * button starts the enemies and, outside survival mode, a countdown with a draining timer bar.
 * Pickups and hits update the cash, the health bar and the timer. A win goes through lvlComplete
 * and a loss through gameOver; both set levelOver, run an optional kill-cam, then show the result
 * panel. Menu, next and retry buttons may show an interstitial ad first, then load a scene, which
 * can use up energy.
 */
using UnityEngine;
using System.Collections;
using System;

public class HudScript : MonoBehaviour
{

	public GameObject cameraEffect;

	public static event Action OnRefillBtnPressed;

	/// <summary>
	/// Length of the countdown in seconds; TimerProgress also uses it to set the bar's drain rate.
	/// </summary>
	public int timeToComplete = 60; 
	public tk2dCamera hudCamera;
	public tk2dClippedSprite  TimerSprite;
	public TextMesh  timerText;
	public AudioSource plusBtnSound;
	public AudioSource playerWin, playerLoose,BGMusic;

	public tk2dUIProgressBar healthBar ;

	public GameObject timepanel, player;
	public TextMesh txtCash, txtCoin, txtLvl, txtEnemyCount, txtEscapeCount, missionDetail, missionDetail1;

	public GameObject HealthBar, PowerBar;
	public tk2dSprite hBarSprite;
	public GameObject levelFailComplete;
	public GameObject hudItems, gameItems, pausePanel;

	float currentPower;
	
	public EnemySpawnManager spawnManager;

	/// <summary>
	/// This level's cash only, shown on the HUD and banked in lvlComplete; Constants.cashcollected
	/// gets the same amounts.
	/// </summary>
	private int collectedCash;
	/// <summary>
	/// Once set, gameOver returns at once, so a second death or a timer expiry after the level ends
	/// does nothing.
	/// </summary>
	private bool levelOver = false;
	public GameObject fireButtons;

	public AnimateTweenUsingPositionArray RateUs;

	public AnimateTweenUsingPositionArray LevelUp;
	public AnimateTweenUsingPositionArray MissionScreen;
	public TextMesh levelUpScreenVal;
	public AudioSource levelUpSound;

	public void setLevelOver(){
		levelOver = true;
	}

	public bool getLevelOver(){
		return levelOver;
	}

	void OnEnable()
	{
		if (Constants.SelectedGameMode == Constants.GAME_MODE.SURVIVAL) {
			timepanel.SetActive(false);
				}

		// Subscribed here and removed in OnDisable, so a disabled HUD no longer receives the
		// player's game-over event.
		PlayerScript.OnGameOver += gameOver;
		AdManager.LoadMopub();
		Constants.cashcollected = 0;
		Constants.lastSurvKilled = 0;
		// startTimer calls gameOver on expiry only while this flag is true;
		// showLvlCompleteAfterDelay clears it after a win.
		Constants.isGameOver = true;
	}

	void OnDisable()
	{
		PlayerScript.OnGameOver -= gameOver;
	}
	// Use this for initialization
	void Start ()
	{
		UpdateCash();
		hudItems.SetActive (false);

		// Position 0 shows a tweened panel and position 1 dismisses it; the same pattern is used
		// for LevelUp and RateUs.
		MissionScreen.MoveToPostion (0, false, 0);
	}

	public void onCashPicked(int val)
	{
		collectedCash += val;
		Constants.cashcollected += val;
		UpdateCash();
	}

	public void onHealthPicked(int val)
	{
		HealthController _hp =GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).GetComponent<HealthController>();
		
		// Healing is skipped when health is exactly zero or already at TotalHealth.
		if(_hp.health!=0 &&  _hp.health < _hp.TotalHealth )
			_hp.health +=val;
		
		updateHealthBar(_hp.health/_hp.TotalHealth);
	}

	/// <summary>
	/// Shared with onTimePicked: i_timerBar is the bar's visible fraction (1 to 0) and rate is the
	/// fraction drained per second.
	/// </summary>
	private float rate, i_timerBar;
	private int TimeToComplete_Timer;

	public void onTimePicked(int val)
	{
		// Picked-up time extends the countdown and the bar left drains over the time now left.
		// With half the bar and 30 s left, +10 gives 40 and rate 0.5/40 per second.
		TimeToComplete_Timer += val;

		//time bar
		rate = i_timerBar / TimeToComplete_Timer;
		
	}
	
	public void onPlayerHit(float health, float MaxHealth)
	{
		// Passes the health fraction, e.g. 25 of 100 gives 0.25.
		updateHealthBar(health/MaxHealth);
		
		if(health <= 0)
		{
			gameOver ();
			
			// In survival, the kill count is saved as the last run and also becomes the best score
			// when it beats the stored maximum.
			if (Constants.SelectedGameMode == Constants.GAME_MODE.SURVIVAL) {
				PreferenceManager.setSurvLast(Constants.lastSurvKilled);
				if(PreferenceManager.getSurvLast() > PreferenceManager.getSurvivalMax()){
					PreferenceManager.setSurvivalMax(PreferenceManager.getSurvLast());
				}
			}
		}
	}	
	
	#region TIMER
	IEnumerator startTimer ()
	{
		TimeToComplete_Timer = timeToComplete;
		// With 60 seconds the text goes from "01:00" down to "00:00". The counter then drops to -1
		// and the loop ends one second later.
		while (TimeToComplete_Timer >= 0) {
						int mins = TimeToComplete_Timer / 60;
						int secs = TimeToComplete_Timer % 60;
						timerText.text = mins.ToString ("00") + ":" + secs.ToString ("00");
						TimeToComplete_Timer--;
						yield return new WaitForSeconds (1f);
				}
		// Expiry counts as a loss only while isGameOver is still true, which is not the case after
		// a win.
		if (Constants.isGameOver) {
						gameOver ();
				}
	}


	IEnumerator TimerProgress()
	{
		// A full bar drains at 1/60 per second when timeToComplete is 60, so it empties in that
		// many seconds of scaled time.
		rate = 1f / timeToComplete;
		i_timerBar = 1f;		
		while (i_timerBar>0){

			
			i_timerBar -=  Time.deltaTime * rate;

			// The clip width equals the remaining fraction, so the sprite shrinks from the right.
			TimerSprite.ClipRect = new Rect(0f,0f, i_timerBar, 1f);
			yield return 0;
		}
	}
	#endregion
	
	public void updateHUD()
	{
	}
	
	public void OnPausePressed()
	{
		hudItems.SetActive(false);		
		pausePanel.SetActive(true);

		Methods.pauseGame();
		
	}
	
	public void OnResumePressed()
	{
		hudItems.SetActive(true);		
		pausePanel.SetActive(false);
		Methods.resumeGame();
	}
	
	public void OnMenuPressed()
	{
		// Entered only while a mode is still locked. Escape progress past 3 unlocks riot mode, and
		// riot progress past 3 as well unlocks survival.
		if ((PreferenceManager.getEscapeLevel() > 3 && PreferenceManager.getriotUnlocked()==0) || (PreferenceManager.getEscapeLevel() > 3 && PreferenceManager.getRiotLevel() > 3 && PreferenceManager.getSurvUnlocked()==0) ) {
			if (PreferenceManager.getEscapeLevel() > 3) {
				PreferenceManager.SetriotUnlocked();
				if(PreferenceManager.getRiotLevel() > 3){
				PreferenceManager.SetSurvUnlocked();
				}
			}
		}
		
		Methods.resumeGame();
		StartCoroutine ("onMenuPressedRoutine");
	}

	IEnumerator onMenuPressedRoutine()
	{
		// If an interstitial ad is ready it is shown and the scene change waits one second;
		// otherwise it waits one fixed update.
		if(MoPubAndroidManager.INTERSTITIAL_AD_STATE == MoPubAndroidManager.INTERSTITIAL_STATES.INTERSTITIAL_STATE_READY)
		{
			AdManager.ShowMopub();
			yield return new WaitForSeconds(1);
		}
		else
		{
			yield return new WaitForFixedUpdate();
		}
		
		// A retry with the promo tank is consumed here and recorded as played before going back to
		// the menu.
		if(Constants.retryWithPromoTank)
		{
			Constants.retryWithPromoTank = false;
			Constants.hasPlayedWithPromo = true;
			Application.LoadLevel("Menu");
			yield break;
		}
		Application.LoadLevel("Menu");
	}
	
	public void onNextPressed()
	{
		StartCoroutine ("onNextPressedRoutine");
	}	
		
		
		
	IEnumerator onNextPressedRoutine()
	{
		if(MoPubAndroidManager.INTERSTITIAL_AD_STATE == MoPubAndroidManager.INTERSTITIAL_STATES.INTERSTITIAL_STATE_READY)
		{
			AdManager.ShowMopub();
			yield return new WaitForSeconds(1);
		}
		else
		{
			yield return new WaitForFixedUpdate();
		}
		Methods.resumeGame();
		
		// Level 21 is the last. From there, or when an unlock is pending, the player goes to the
		// menu through OnMenuPressed, which starts its own ad check.
		if (Constants.Selected_Level >= 21 
		    || (PreferenceManager.getEscapeLevel() > 3 && PreferenceManager.getriotUnlocked()==0) 
		    || (PreferenceManager.getEscapeLevel() > 3 && PreferenceManager.getRiotLevel() > 3 && PreferenceManager.getSurvUnlocked()==0) )
		{
			if (PreferenceManager.getEscapeLevel() > 3) {
				PreferenceManager.SetriotUnlocked();
				if(PreferenceManager.getRiotLevel() > 3){
					PreferenceManager.SetSurvUnlocked();
				}
			}
			OnMenuPressed();
		}
		else
		{
			GAManager.LogDesignEvent("MissionComplete:Continue");
			
			if(Constants.retryWithPromoTank){
				Constants.retryWithPromoTank = false;
				Constants.hasPlayedWithPromo = true;
				Application.LoadLevel("Menu");
				yield break;
			}
			
			if(EnergyManager.HasEnoughEnergyToPlay())
			{
				EnergyManager.UseEnergy();
				
				// Advances and clamps the level; e.g. 20 becomes 21, and any value above 21 is set
				// back to 21.
				Constants.Selected_Level++;
				
				if(Constants.Selected_Level >21)
				{
					Constants.Selected_Level = 21;
				}
				
				
				// The next level is unlocked only if energy was available; without energy the
				// player goes back to the menu.
				PreferenceManager.setLevelUnlocked(Constants.Selected_Level);
				
				
				Application.LoadLevel("office environment");
			}
			else
			{
				Application.LoadLevel("Menu");
			}
		}
	}
	
	void UpdateCash()
	{
		
		Methods.UpdateText(txtCash, collectedCash.ToString());
	}

	public void updateHealthBar(float hp)
	{
		// The bar shows health lost, e.g. hp 0.3 gives Value 0.7. Below half health the radial
		// sprite is also tinted red.
		healthBar.Value = 1f - hp;
				if (hp < 0.5) {
			healthBar.GetComponent<tk2dRadialSprite>().color = Color.red;
				}

		
	}
	
	public void gameOver()
	{
		if (levelOver) return;
		playerLoose.Play();
		BGMusic.Stop();
		
		StartCoroutine(showGameoverAfterDelay());

		// Invoke runs in scaled time, so the 3-second delay before movement stops lengthens while
		// the kill-cam slows time.
		Invoke("playermovementdisabled",3);

	}
	
	IEnumerator showGameoverAfterDelay()
	{
		GameObject []  Enemies;
		Enemies = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
		foreach (GameObject Enemy in Enemies) {
			// Stops each enemy's attack and sends it to its default position, so enemies stop
			// fighting once the level has been lost.
			Enemy.GetComponent<AIController>().hudOverride = true;
			Enemy.GetComponent<AIController>().MoveToDefaultLocation();
			Enemy.GetComponent<AIController>().OnAttackEnd(); // fix for solo game over with enemy attacking - power bar full
		}
		setLevelOver();
		Constants.isGameOver = true;
		hudItems.SetActive (false);
		
		//KILL CAM EFFECT
		if( cameraEffect != null)
		{
			// Slows the game to a tenth of its speed until the tween's onComplete calls
			// resetTimeScale. WaitForSeconds also uses scaled time, so the waits that follow take
			// longer in real time while the slow-down lasts.
			Time.timeScale = 0.1f;
			cameraEffect.SetActive(true);


			LeanTween.moveLocalY(cameraEffect, 10, 0.5f).onComplete += resetTimeScale;
			LeanTween.rotateY(cameraEffect, -500, 0.5f);
			
			yield return new WaitForSeconds(4);
		}
		else
		{
			yield return new WaitForSeconds(2);
		}
		//KILL CAM EFFECT
		
		levelFailComplete.gameObject.SetActive(true);
		
		GAManager.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:ModeScreen:"+Constants.Return_Game_Mode()+"Mission"+Constants.Selected_Level+":Fail");
		GAManager.LogDesignEvent(Constants.Return_Game_Mode()+"Mission"+Constants.Selected_Level+":Fail");
	}	
	
	void onRetryPressed()
	{
		Methods.resumeGame();
		StartCoroutine ("onRetryPressedRoutine");
	}
	
	IEnumerator onRetryPressedRoutine()
	{
		if(MoPubAndroidManager.INTERSTITIAL_AD_STATE == MoPubAndroidManager.INTERSTITIAL_STATES.INTERSTITIAL_STATE_READY)
		{
			AdManager.ShowMopub();
			yield return new WaitForSeconds(1);
		}
		else
		{
			yield return new WaitForFixedUpdate();
		}
		
		if (Constants.retryWithPromoTank) {
			Constants.retryWithPromoTank = false;
			Constants.hasPlayedWithPromo = true;
			Application.LoadLevel("Menu");
			yield break;
		}
		
		// A retry costs energy like starting a level; without enough energy the player goes back
		// to the menu instead.
		if(EnergyManager.HasEnoughEnergyToPlay())
		{
			EnergyManager.UseEnergy();
			Application.LoadLevel("office environment");
		}
		else
		{
			Application.LoadLevel("Menu");
		}
	}	
	
	
	public void setMissionDetailText(string txt) {
		Methods.UpdateText (missionDetail, txt); 
		// Shows the level number, e.g. "Night  7" for level 7.
		Methods.UpdateText (missionDetail1, "Night  "+Constants.Selected_Level); 
	}
	
	public void onMissionContinuePressed(){
		MissionScreen.MoveToPostion (1, false, 0);
		hudItems.SetActive (true);
		
		spawnManager.EnableEnemies ();
		spawnManager.survival_mode_started = true;
		// Survival mode has no countdown, so neither timer coroutine is started there.
		if (Constants.SelectedGameMode != Constants.GAME_MODE.SURVIVAL) {
						StartCoroutine (TimerProgress ());
						StartCoroutine (startTimer ());
		}
	}

	public void playermovementdisabled(){
		player.GetComponent<CharacterController>().enabled=false;
		
		}
	
	public void lvlComplete(bool isescapelevel)
	{
		playerWin.Play();
		Invoke("playermovementdisabled",3);
		
		int oldcash = PreferenceManager.getPlayerCash();
		GameObject[] CashBonusObj = GameObject.FindGameObjectsWithTag("CashBonus");
		foreach(GameObject cashBonus in CashBonusObj)
		{
			// Cash bonuses still in the scene are added to this level's cash before it is banked.
			collectedCash += cashBonus.GetComponent<Bonus>().value;
		}
		PreferenceManager.setPlayerCash (oldcash + collectedCash);
		// XP goes up by a tenth of the cash, rounded down by integer division; e.g. 255 cash gives
		// 25 XP.
		PreferenceManager.setXP (PreferenceManager.getXP () + (collectedCash / 10));

		GAManager.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:ModeScreen:"+Constants.Return_Game_Mode()+"Mission"+Constants.Selected_Level+":Success");
		GAManager.LogDesignEvent(Constants.Return_Game_Mode()+"Mission"+Constants.Selected_Level+":Success");



		if (Constants.SelectedGameMode == Constants.GAME_MODE.ESCAPE) {
			// Progress only moves on when the level just finished is the highest one reached; e.g.
			// escape level 4 finished at level 4 becomes 5, while replaying level 2 leaves it at
			// 4.
			if (PreferenceManager.getEscapeLevel () == Constants.Selected_Level) {
								PreferenceManager.setEscapeLevel (PreferenceManager.getEscapeLevel () + 1);
						}
				} else {
						if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT) {
								if (PreferenceManager.getRiotLevel () == Constants.Selected_Level) {
										PreferenceManager.setRiotLevel (PreferenceManager.getRiotLevel () + 1);
								}
						}
			}

		StartCoroutine(showLvlCompleteAfterDelay(isescapelevel));
	}
	
	IEnumerator showLvlCompleteAfterDelay(bool isescapelevel)
	{
		setLevelOver();
		Constants.isGameOver = false;
		hudItems.SetActive (false);
		
		
		//KILL CAM EFFECT
		if( cameraEffect != null && !isescapelevel)
		{
			Time.timeScale = 0.1f;
			cameraEffect.SetActive(true);

			LeanTween.rotateY(cameraEffect, -200, 1f).onComplete += resetTimeScale;
			yield return new WaitForSeconds(4);
		}
		else
		{
			yield return new WaitForSeconds(2);
		}
		//KILL CAM EFFECT
		
		
		if (Constants.level < PreferenceManager.getXP_LEVEL ()) {
			ShowLevelUpScreen(PreferenceManager.getXP_LEVEL());
			Constants.level = PreferenceManager.getXP_LEVEL();
		}
		
		levelFailComplete.gameObject.SetActive(true);
	}
	
	void resetTimeScale()
	{
		Time.timeScale = 1f;
	}
	
	public void onBackPause(){
		
		Methods.pauseGame ();
		hudItems.SetActive(false);		
		pausePanel.SetActive(true);
		fireButtons.SetActive (false);
	}
	
	void OnLevelUpContinuePressed(){
				LevelUp.MoveToPostion (1, false, 0, 
						                   () => {
										if (!PreferenceManager.HasRatedUs) {
												// The rating prompt appears only after the level-up
												// panel closes, only while the player has not rated,
												// and only at XP levels 2 and 5.
												if (PreferenceManager.getXP_LEVEL () == 2 || PreferenceManager.getXP_LEVEL () == 5) {
														RateUs.MoveToPostion (0, false, 0);
												}
										}
								});
		}
	
		void ShowLevelUpScreen (int level)
		{
				levelUpScreenVal.text = level.ToString ();
				LevelUp.MoveToPostion (0, false, 0);
				// Reaching a new level also refills energy.
				EnergyManager.FillEnergy ();
		}
	
		void RateUsYES ()
		{
				PreferenceManager.HasRatedUs = true;
				Application.OpenURL (string.Empty);
		}
	
		void RateUsNO ()
		{
				// Declining sets the same flag as accepting, so the prompt does not come back;
				// choosing later leaves the flag unset.
				PreferenceManager.HasRatedUs = true;
				RateUs.MoveToPostion (1, false, 0);
		}
	
		void RateUsLATER ()
		{
				RateUs.MoveToPostion (1, false, 0);
		}
}
