/*
 * Routes UI button callbacks for play, pause, game over, results, packets, settings, character
 * creation and help pages to the managers that act on them. It holds shared static input flags and
 * drives Time.timeScale through coroutines, so pause, resume and slow-motion death all go through
 * this object. Pressing Play reloads the scene one second later. On the results screen, stats and
 * progression are updated before the score goes to the hall of fame. Packet contents spawned on
 * each open are kept in a list so the close button can destroy them all.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

using Bellaria.AnalyticsSystem;
using Bellaria.GameServices;

public class GameEvents : MonoBehaviour {

    private static GameEvents _instance;

    public delegate void UpdateProgressionEventHandler();
    /// <summary>
    /// Raised directly from OnTapToContinueButtonClick with no null check, so at least one handler
    /// must be subscribed before that point.
    /// </summary>
    public static event UpdateProgressionEventHandler OnUpdateProgression;

    public delegate void LOLHandler(Enums.UIState uiState);
    /// <summary>
    /// Raised with the new UI state when returning home. It is invoked without a null check, so a
    /// listener must be attached.
    /// </summary>
    public static event LOLHandler OnMusicChange;


    /// <summary>
    ///  Every UI object should check the bool IsDragging before performing callbacks.
    ///  This allows the user to release his finger over an object without triggering its callback
    /// </summary>
    public static bool LevelStartDirectlyFromMenu { get; set; }
    public static bool IsDragging { get; set; }
    public static bool IsScrolling { get; set; }
    public static Vector3 MouseWP;
    public static Vector3 OldMouseWP;
    
    public static GameEvents instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<GameEvents>();
			}
			return _instance;
		}
	}

    void OnGameOver()
    {
        // Sends the current user's best score, level and numeric episode code for the selected
        // episode. A HallOfFamePanel must be present in the scene.
        FindObjectOfType<HallOfFamePanel>().SendAndRefresh(
                    PlayerProgression.UserId,
                    GameInfo.SelectedEpisode.BestScore,
                    GameInfo.SelectedEpisode.Level,
                    (int) GameInfo.SelectedEpisode.Code);
    }

	//PLAY GAME SCREEN
    public void PlayButtonClick() {
        CustomAnalyticEvents.SendCustomData("MenuEvent", "game", "Play");
        //Before loading the game, make sure the current episode and current vehicle available
        if (GameInfo.SelectedEpisode.Available && GameInfo.SelectedVehicle.Available) {
			AnimationManager.instance.PlayLoading();
			CharacterSettings.instance.changeCameraSettings(Enums.UIState.Game);
			// Gives the loading animation one second before the reload. Invoke runs on scaled
			// time, so it will not fire while timeScale is 0.
			Invoke("StartTheGame", 1f);
        }
    }

	public void StartTheGame(){
        //If we're starting directly from the menu, we want to place the character at 
        //correct starting position.
        if (LevelStartDirectlyFromMenu) {
            // Stores the car's current x so that GameManager.CalculateDistance measures from this
            // point after the scene reloads.
            GameManager.LevelStartingPositionX = FindObjectOfType<Car>().transform.position.x;
        }

        // Reloads the scene with build index 0, where GameInit sets the level up again.
        SceneManager.LoadScene(0);
	}
	//PAUSE MENU
	/// <summary>
	/// OnPauseButtonClick is called when the top pause button is pressed by the player.
	/// This also brings up the Pause menu
	/// </summary>
	public void OnPauseButtonClick(){
		StopCoroutine("SmoothResume"); //# Doing a smooth resume on pause button pressed is a bad idea
		BobSoundManager.instance.TogglePause(true);
		// Freezes scaled time and physics. SmoothResume later ramps the time scale back up.
		Time.timeScale = 0;
		AnimationManager.instance.PlayPause();
	}
	
	public void OnResumeButtonClick(){
		// The coroutine is started by name so that OnPauseButtonClick can stop it by the same
		// name.
		StartCoroutine("SmoothResume", 0.5f);
		BobSoundManager.instance.TogglePause(false);
		GameManager.currentUIState = Enums.UIState.Game;
		AnimationManager.instance.PlayGame();
	}
	
	public void OnHomeButtonClick(){
		StartCoroutine("SmoothResume", 0.5f);
		BobSoundManager.instance.TogglePause(false);
		GameManager.currentUIState = Enums.UIState.Menu;
		AnimationManager.instance.PlayMainMenu();
		CharacterSettings.instance.changeCameraSettings(Enums.UIState.Menu);
        OnMusicChange(Enums.UIState.Menu);
    }
	
	/// <summary>
	/// Raises timeScale from 0 using unscaledDeltaTime, because scaled delta is zero while paused.
	/// With factor 0.5 it passes 1 after about two real seconds and is then clamped to exactly 1.
	/// </summary>
	IEnumerator SmoothResume(float slowmoFactor){
		bool cancel = false;
		float scale = 0f;
		while(!cancel){
			scale += Time.unscaledDeltaTime * slowmoFactor;
			Time.timeScale = scale;
			if(scale > 1f){
				cancel = true;
				Time.timeScale = 1f;
			}
			yield return null;
		}
	}
	
	public void SlowmoDie(){
		StartCoroutine("Slowmo", 0.2f);
	}

	/// <summary>
	/// Lowers timeScale from 1 using unscaledDeltaTime and settles at 0.5. With factor 0.2 this
	/// takes about 2.5 real seconds. The scale &gt; 0 check keeps a negative value from being
	/// assigned after a long frame.
	/// </summary>
	IEnumerator Slowmo(float slowmoFactor){
		bool cancel = false;
		float scale = 1f;
		while(!cancel){
			scale -= Time.unscaledDeltaTime * slowmoFactor;
			if(scale > 0f)
				Time.timeScale = scale;
			if(scale < 0.5f){
				cancel = true;
				Time.timeScale = 0.5f;
			}
			yield return null;
		}
	}
	
	
	
	//GAME OVER SCREEN
	/// <summary>
	/// OnExitButtonClick is called when pressed from "game over" screen.
	/// </summary>
	public void OnExitButtonClick(){
		Time.timeScale = 1f;
		GameManager.IsPaused = false;
		// A kinematic body no longer moves under physics, so the car stays where it is while the
		// menu is shown.
		FindObjectOfType<Car>().GetComponent<Rigidbody2D>().isKinematic = true;
	}
	
	public void OnRestartButtonClick(){
		GameManager.FailCounter++;
		// Puts the text of every Hilight back to sorting order 0 before the restart.
		foreach(Hilight hilight in FindObjectsOfType<Hilight>()){
			hilight.GetComponentInChildren<TextMesh>().GetComponent<Renderer>().sortingOrder = 0;
		}
		FindObjectOfType<Car>().GetComponent<Rigidbody2D>().isKinematic = true;
	}
	
	//RESULT SCREEN
	/// <summary>
	/// OnTapToContinueButtonClick is called when the player presses
	/// the button in the results menu completing the level.
	/// </summary>
	public void OnTapToContinueButtonClick(){

        // Example: 120.4 m travelled with a multiplier of 1.5 gives 180.6, which rounds to 181.
        // Then flipCount times SPIN_BONUS is added.
        CarInfo.metersTravelledForEpisodeWithBonuses = Mathf.Round(CarInfo.metersTravelled * BoosterHandler.levelTripMultiplier) + (StatsCounter.flipCount*Constants.SPIN_BONUS);

		// Stats are updated and progression listeners are told before OnGameOver reads the
		// selected episode's best score.
		StatsCounter.instance.UpdateStats();
		GameEvents.OnUpdateProgression();
		UIManagerGame.playResultAnimation = true;
		AnimationManager.instance.PlayResults();
		GameManager.currentUIState = Enums.UIState.Menu;
        OnGameOver();
	}
	
	//SETTINGS PANEL
	
	#region Settings Button Events

	public void OnPacketsButtonClick(){
        // A packet opens only once PacketAvailableDate (ten minutes after the last session) has
        // passed and at least 5 packets are held. Otherwise the store tab opens.
        if (DateTime.Now > GameManager.PacketAvailableDate && PlayerProgression.PacketCount >= 5) {
            CustomAnalyticEvents.SendCustomData("MenuEvent", "packets", "Open");
            AnimationManager.instance.PlayPackets();
            UIManagerGame.instance.packetButton.SetActive(true);
        }
        else {
            CustomAnalyticEvents.SendCustomData("MenuEvent", "packets", "GoToStore");
            UIManagerGame.instance.settingsPanel.SetActive(true);
            UIManagerGame.instance.SelectTab("Store");
        }
    }

    /// <summary>
    /// Every packet-content object spawned since the last close, so they can all be animated out
    /// and destroyed together.
    /// </summary>
    private List<RectTransform> tempPacketContents = new List<RectTransform>();
	public void OnPacketsCloseButtonClick(){

        for (int i = 0; i < tempPacketContents.Count; i++) {
            tempPacketContents[i].GetComponent<PacketContent>().selfDestruction();
        }
        tempPacketContents.Clear();

        // While the achievement is not marked complete and OpenedPackets is at most 100, progress
        // of 5 is reported to the game service. Once the count passes 100, the flag is set and no
        // further report is sent.
        if (!PlayerProgression.Statsit.OpenedPacketsAchCompleted &&
            PlayerProgression.Statsit.OpenedPackets <= 100)
        {
            if (!PlayerProgression.Statsit.OpenedPacketsAchCompleted)
            {
                BellariaGameService.Instance.OpenAchievement(AchieventType.Open100Boxes, 5);
            }
        }
        else
        {
            PlayerProgression.Statsit.OpenedPacketsAchCompleted = true;
        }

        AnimationManager.instance.PlayMainMenu();
		UIManagerGame.instance.UpdatePacksCounter();
        UIManagerGame.instance.packetButton.SetActive(false);
    }

    public void OnPacketButtonClick() {

        for (int i = 0; i < tempPacketContents.Count; i++) {
            // Earlier contents play their exit animation, but they stay in the list until the
            // close button destroys them.
            tempPacketContents[i].GetComponent<PacketContent>().anim.SetBool("Exit", true);
        }

        PacketManager manager = new PacketManager();
        // If the packet is null, an empty content object is still spawned, and the null is still
        // passed to UpdateProgression.
        Packet packet = manager.RandomizePacket();

        var gift = (RectTransform) Instantiate(
            UIManagerGame.instance.packetContentPrefab,
            new Vector3(0,0),
            Quaternion.identity);

        // Passing false keeps the prefab's local layout relative to packetsSpot instead of keeping
        // its world position.
        gift.transform.SetParent(UIManagerGame.instance.packetsSpot, false);
        tempPacketContents.Add(gift);

        if (packet != null) {

                switch (packet.PacketType) {
                    case Enums.PacketType.Character:
                    CustomAnalyticEvents.SendCustomData("MenuEvent", "packets", "Character");
                    CharacterPacket charPacket = (packet as CharacterPacket);
                    gift.GetComponent<PacketContent>().setCharacterPacketContent(charPacket);
                        break;
                    case Enums.PacketType.Car:
                    CustomAnalyticEvents.SendCustomData("MenuEvent", "packets", "Car");
                    CarPacket vehiclePacket = (packet as CarPacket);
                    gift.GetComponent<PacketContent>().setVehiclePacketContent(vehiclePacket);
                        break;
                    case Enums.PacketType.Episode:
                    CustomAnalyticEvents.SendCustomData("MenuEvent", "packets", "Episode");
                    EpisodePacket epPacket = (packet as EpisodePacket);
                    gift.GetComponent<PacketContent>().setEpisodePacketContent(epPacket);
                        break;
                    default:
                        break;
                }
        }

        manager.UpdateProgression(packet);

        // The 100-box achievement check in OnPacketsCloseButtonClick reads this counter.
        PlayerProgression.Statsit.OpenedPackets++;

    }

	public void OnMenuButtonClick(){

		UIManagerGame.instance.settingsPanel.SetActive(true);
        UIManagerGame.instance.SelectTab("Store");
    }
	
	public void OnPlayerButtonClick(){
		UIManagerGame.instance.settingsPanel.SetActive(true);
        UIManagerGame.instance.SelectTab("Character");
    }
	
	public void OnSFXButtonClick(){
		// Flips the setting, then matches the switch's On image to the new value.
		SoundManager.SFXEnabled = !SoundManager.SFXEnabled;
		
		UIManagerGame.instance.SFXSwitch.FindChild("Switch On").GetComponent<Image>().enabled = SoundManager.SFXEnabled;
	}
	
	public void OnMusicButtonClick(){
		SoundManager.MusicEnabled = !SoundManager.MusicEnabled;
		
		UIManagerGame.instance.MusicSwitch.FindChild("Switch On").GetComponent<Image>().enabled = SoundManager.MusicEnabled;
	}

	public void OnRandomizerSwitchClick(){
        CustomAnalyticEvents.SendCustomData("MenuEvent", "menu", "RandomizerSwitch");
		CharacterSettings.IsRandomizerOn = !CharacterSettings.IsRandomizerOn;

		UIManagerGame.instance.RandomizerSwitch.FindChild("Switch On").GetComponent<Image>().enabled = CharacterSettings.IsRandomizerOn;
	}

    public void OnPlayGameServicesSwitchClick() {
        UIManagerGame.instance.GooglePlayGameServicesPanel.GetComponent<PlayGamePanel>().UpdateStatus(true);
    }

    /// <summary>
    /// Same as the parameterless overload, but the caller supplies the status.
    /// </summary>
    public void OnPlayGameServicesSwitchClick(bool on) {
        UIManagerGame.instance.GooglePlayGameServicesPanel.GetComponent<PlayGamePanel>().UpdateStatus(on);
    }

	public void OnGPGSAchievementsButtonClick(){
	}

	public void OnGPGSLeaderboardButtonClick(){
	}

	//* * * * * CHARACTER CREATION * * * * *
	
	public void OnGameCenterButtonClick(){
	}
	
	public void OnCharacterPrevButtonClick(string part){
		// Any manual part change turns the randomizer off and updates its switch image.
		if(CharacterSettings.IsRandomizerOn){
			CharacterSettings.IsRandomizerOn = false;
			UIManagerGame.instance.RandomizerSwitch.FindChild("Switch On").GetComponent<Image>().enabled = CharacterSettings.IsRandomizerOn;
		}
		switch (part) {
			case "Body":
				CharacterSettings.instance.ChangeBody(-1);
				break;
			case "Face":
				CharacterSettings.instance.ChangeFace(-1);
				break;
			case "Hair":
				CharacterSettings.instance.ChangeHair(-1);
				break;
			case "Clothes":
				CharacterSettings.instance.ChangeClothes(-1);
				break;
			case "Hat":
				CharacterSettings.instance.ChangeHat(-1);
				break;
			// Unknown part names fall back to changing the body.
			default:
				CharacterSettings.instance.ChangeBody(-1);
				break;
		}
	}
	
	public void OnCharacterNextButtonClick(string part){
		if(CharacterSettings.IsRandomizerOn){
			CharacterSettings.IsRandomizerOn = false;
			UIManagerGame.instance.RandomizerSwitch.FindChild("Switch On").GetComponent<Image>().enabled = CharacterSettings.IsRandomizerOn;
		}
		switch (part) {
			case "Body":
				CharacterSettings.instance.ChangeBody(1);
				break;
			case "Face":
				CharacterSettings.instance.ChangeFace(1);
				break;
			case "Hair":
				CharacterSettings.instance.ChangeHair(1);
				break;
			case "Clothes":
				CharacterSettings.instance.ChangeClothes(1);
				break;
			case "Hat":
				CharacterSettings.instance.ChangeHat(1);
				break;
			default:
				CharacterSettings.instance.ChangeBody(1);
				break;
		}
	}
	#endregion
	
	#region Help buttons
	public void OnHelpChangePageButtonClick(int direction){
		for (int i = 0; i < UIManagerGame.instance.helpPages.Length; i++) {
			UIManagerGame.instance.helpPages[i].gameObject.SetActive(false);
		}
		// Wraps around. With 4 pages, index 3 plus 1 goes to 0, and index 0 minus 1 goes to 3. Any
		// step past the end lands on the first page.
		if(UIManagerGame.CurrentHelpPage + direction >= UIManagerGame.instance.helpPages.Length){
			UIManagerGame.CurrentHelpPage = 0;
		}else if(UIManagerGame.CurrentHelpPage + direction < 0){
			UIManagerGame.CurrentHelpPage = UIManagerGame.instance.helpPages.Length -1;
		}else{
			UIManagerGame.CurrentHelpPage += direction;
		}
		
		UIManagerGame.instance.helpPages[UIManagerGame.CurrentHelpPage].gameObject.SetActive(true);
		
		// The page number shown is 1-based, for example "1/4".
		UIManagerGame.instance.helpPageNumberText.text = (UIManagerGame.CurrentHelpPage +1) +"/"+ UIManagerGame.instance.helpPages.Length;
		
	}
	#endregion
	
	public void UseStaticBoost(float time){
		// Adds to whatever landing boost the car still has left.
		Car.instance.LandingBoost += time;
	}

}
