/*
 * Runs the in-game UI through a lazily found singleton: select buttons, settings tabs, HUD health,
 * the packet timer and a strip of booster icons. Start caches the result-panel texts and seeds
 * animated copies of the selected episode's stats. After death, Update calls showResults every
 * frame while playResultAnimation is set. showResults counts score and progress up over about two
 * seconds, handles level rollovers, and raises OnPointCount when counting starts and when it ends.
 * Boosters live in a list of Boosteri entries matched by enum number; they are spread across the
 * panel and removed after a short disappear animation.
 */
using UnityEngine;
using Bellaria.AnalyticsSystem;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;


using PHP;
using System;
using System.Xml.Serialization;

public class UIManagerGame : MonoBehaviour 
{
	/// <summary>
	/// Filled on first use by the instance getter.
	/// </summary>
	private static UIManagerGame _instance; //SINGLETON

    public Camera mainCamera;
	public GameObject vehiclesPanel;
	public GameObject episodesPanel;
	public GameObject resultPanel;
	public GameObject VHSNoise;
    public GameObject IANotification;
    public Button playButton;

	/******  SETTINGS PANEL ******/

	[Header("SETTINGS PANEL")]

	public GameObject settingsPanel;
	public RectTransform SFXSwitch;
	public RectTransform MusicSwitch;
	public RectTransform RandomizerSwitch;

	public GameObject GooglePlayGameServicesPanel;
	public GameObject GameCenterPanel;

	public GameObject[] tabs;
	public Text helpPageNumberText;
	public RectTransform[] helpPages;

	/******  GAME HUD ******/

	[Header("GAME HUD")]

	public Text healthText;
	public Text hitForceText;

	/******  RESULT PANEL ******/

	private Text lastScoreCountText;
	private Text bestScoreCountText;
	private Text bestScoreText;
	private Text progressBarText;
	private Text levelCountText;
    private Text flipBonusCountText;
    private Text tripBonusCountText;
    
	private RectTransform progressBar;
	private RectTransform progressBarAdd;

	/// <summary>
	/// Working copies that showResults advances frame by frame. All except tempMetersTravelled are
	/// seeded from the selected episode in Start, and tempMetersTravelled starts at zero.
	/// </summary>
	private float tempMetersTravelled;
	private float tempBestScore;
	private float tempCurrentProgress;
	private float tempTargetDistance;
    private float tempEpisodeLevel;
    /// <summary>
    /// Makes sure the bonus texts are written only on the first showResults call.
    /// </summary>
    private bool bonusCounter = true;
    /// <summary>
    /// Width in panel units of a full progress bar.
    /// </summary>
    private float PROGRESSBAR_MAXSIZE = 58.0f;

	/******  PACKETS ******/

	[Header("PACKETS")]

	public Button packetsButton;
	public Text clockText;
	public Text totalPacks;

	public GameObject packetButton;
	public RectTransform packetContentPrefab;
	public RectTransform packetsSpot;

	/******  BOOSTERS ******/

	[Header("BOOSTERS")]

	public RectTransform boostersPanel;
    public RectTransform boosterPrefab;
    
	private List<Boosteri> boosters = new List<Boosteri>();


    public delegate void PointCounter(bool play);
    /// <summary>
    /// showResults invokes this without a null check, so a listener must be attached before results
    /// play.
    /// </summary>
    public static event PointCounter OnPointCount;
    private bool pointCounterSoundPlaying = false;

    private static Dictionary<string , int> sy;

	/// <summary>
	/// Looks the object up with FindObjectOfType when the cache is empty, so the first call after
	/// the object is destroyed searches again.
	/// </summary>
	public static UIManagerGame instance 
	{
		get 
		{
			if (_instance == null) 
			{
			
				_instance = FindObjectOfType<UIManagerGame>();
			}

			return _instance;
		}
	}

	public static int playerLevel{get;set;}
	public static int CurrentHelpPage { get; set; }
	/// <summary>
	/// Update runs showResults only while this is true, and showResults clears it once counting
	/// reaches the final score.
	/// </summary>
	public static bool playResultAnimation{get;set;}
	 

	#region Run Time Methods

	void Start()
	{
		// Episode and vehicle buttons share one handler, which tells them apart by the sender's
		// type.
		foreach (EpisodeButton button in episodesPanel.GetComponentsInChildren<EpisodeButton>())
		{
			button.OnSelectButtonClick += PressSelectButton;
		}

		foreach (VehicleButton button in vehiclesPanel.GetComponentsInChildren<VehicleButton>())
		{
			button.OnSelectButtonClick += PressSelectButton;
		}

        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        // Each switch shows its "Switch On" image according to the stored setting.
        RandomizerSwitch.FindChild("Switch On").GetComponent<Image>().enabled = CharacterSettings.IsRandomizerOn;
		SFXSwitch.FindChild("Switch On").GetComponent<Image>().enabled = SoundManager.SFXEnabled;
		MusicSwitch.FindChild("Switch On").GetComponent<Image>().enabled = SoundManager.MusicEnabled;

		UIManagerGame.playResultAnimation = false;

		lastScoreCountText = resultPanel.transform.FindChild("Last Score Count").GetComponent<Text>();
		bestScoreCountText = resultPanel.transform.FindChild("Best Score Count").GetComponent<Text>();
		bestScoreText = resultPanel.transform.FindChild("Best Score Text").GetComponent<Text>();
		progressBarText = resultPanel.transform.FindChild("Progress Bar Text").GetComponent<Text>();
		levelCountText = resultPanel.transform.FindChild("Level Count Text").GetComponent<Text>();
		progressBar = resultPanel.transform.FindChild("Progress Bar").GetComponent<RectTransform>();
		progressBarAdd = resultPanel.transform.FindChild("Progress Bar Add").GetComponent<RectTransform>();
        flipBonusCountText = resultPanel.transform.FindChild("Bonus Spot/Flipbonus/Count").GetComponent<Text>();
        tripBonusCountText = resultPanel.transform.FindChild("Bonus Spot/Tripbonus/Count").GetComponent<Text>();

        tempBestScore = GameInfo.SelectedEpisode.BestScore;
		tempCurrentProgress = GameInfo.SelectedEpisode.CurrentProgress;
		tempTargetDistance = GameInfo.SelectedEpisode.LevelTarget;
		tempEpisodeLevel = GameInfo.SelectedEpisode.Level;
		
		resultPanel.transform.FindChild("Header Text").GetComponent<Text>().text = GameInfo.SelectedEpisode.Code.ToString();

		bestScoreCountText.text = tempBestScore.ToString("F0");
		progressBarText.text = tempCurrentProgress + "/" + tempTargetDistance;
		// Width is progress divided by target, times 58; for example, 300/1000 gives 17.4.
		progressBar.sizeDelta = new Vector2((tempCurrentProgress /tempTargetDistance ) * PROGRESSBAR_MAXSIZE, progressBar.rect.height);
		progressBarAdd.sizeDelta = new Vector2((tempCurrentProgress /tempTargetDistance ) * PROGRESSBAR_MAXSIZE, progressBarAdd.rect.height);
		levelCountText.text = tempEpisodeLevel.ToString();

		
		UpdatePacksCounter();
	}

	void Update()
	{
		if (GameManager.IsDead && !GameManager.IsPaused && UIManagerGame.playResultAnimation)
		{
			showResults();
		}

		if(!GameManager.IsDead &&!GameManager.IsPaused)
		{
			AnimationManager.instance.PlayCharacterDriving();
		}

		/**** PACKET TIMER/INFO ****/

		if (GameManager.currentUIState == Enums.UIState.Menu)
		{
			// Once the date has passed, the clock shows the pack count, capped in wording at 5;
			// before that it shows a countdown.
			if (System.DateTime.Now > GameManager.PacketAvailableDate)
			{
				if (PlayerProgression.PacketCount >= 5)
				{
					clockText.text = "Open\n" + 5 + " packs";
				}
				else
				{
					clockText.text = PlayerProgression.PacketCount + "/5\n<size=4>need more boxes!</size>";
				}
			}
			else
			{
				System.TimeSpan timeLeft = GameManager.PacketAvailableDate - System.DateTime.Now;

				// Only the Minutes and Seconds parts are used, so 1 h 2 m 5 s left displays as
				// "2:05".
				clockText.text = "<size=4>next in:</size>\n" + string.Format("{0:D1}:{1:D2}", timeLeft.Minutes, timeLeft.Seconds);
			}
		}
	}
    #endregion

    #region Button Events

    /// <summary>
    /// A locked selection is ignored. An unlocked episode plays the high-score animation and
    /// refreshes the hall of fame for the user, episode code and level; vehicles get no further
    /// handling.
    /// </summary>
    public void PressSelectButton(bool isLocked, SelectButton sender)
	{
		if (sender is EpisodeButton)
		{
			EpisodeButton currentEpisode = sender as EpisodeButton;
			if (isLocked)
				return;
			AnimationManager.instance.PlayHighScore();
			FindObjectOfType<HallOfFamePanel>().Refresh(PlayerProgression.UserId, (int)currentEpisode.EpisodeCode, currentEpisode.Level);
		}
		else if(sender is VehicleButton)
		{
			if (isLocked == true)
				return;
		}
	}
	
    public void PlayButtonEnabler()
    {
        if (GameInfo.SelectedEpisode.Available && GameInfo.SelectedVehicle.Available)
        {
            playButton.interactable = true;
        }
        else
        {
            playButton.interactable = false;
        }
    }
	public void UpdatePacksCounter()
	{
		if(PlayerProgression.PacketCount > 0)
		{
			// Writes through instance rather than this, so the call always updates the scene's
			// found manager.
			instance.totalPacks.text = PlayerProgression.PacketCount.ToString() + " packs in the sack";
		}
		else
		{
			instance.totalPacks.text = "sack is empty";
		}
	}


	public void showResults()
	{
		// Each frame adds deltaTime times half the total, so the count reaches the total in about
		// 2 s of unscaled time even when timeScale is 0. For example, 500 m at 0.02 s frames adds
		// 5 per frame, which takes 100 frames.
		float timeBasedUpdate = Time.unscaledDeltaTime * CarInfo.metersTravelled/2.0f;
		tempMetersTravelled += timeBasedUpdate;

		float timeBasedUpdateForProgress = Time.unscaledDeltaTime * CarInfo.metersTravelledForEpisodeWithBonuses / 2.0f;
		tempCurrentProgress += timeBasedUpdateForProgress;

		if(tempMetersTravelled < CarInfo.metersTravelled)
		{
			lastScoreCountText.text = tempMetersTravelled.ToString("F0");
			if(tempMetersTravelled > tempBestScore)
			{
				bestScoreCountText.text = tempMetersTravelled.ToString("F0");
				bestScoreText.text = "<color=red>new best score</color>";
			}

			// On reaching the target, progress restarts at 0, so any overshoot is dropped. The
			// target then grows by its percentage and is rounded to the nearest hundred; for
			// example, 1000 with 12 becomes 1120, then 1100. At most one level-up happens per
			// frame.
			if(tempCurrentProgress >= tempTargetDistance)
			{
				tempCurrentProgress = 0f;
				tempTargetDistance = tempTargetDistance + Mathf.Round( tempTargetDistance/100.0f  * GameInfo.SelectedEpisode.TargetDistancePercentualIncrease );
				tempTargetDistance = (int)(Mathf.Round(tempTargetDistance/100.0f)*100); // pyöristää luvun satasen tarkkuuteen
				progressBar.sizeDelta = new Vector2(0,progressBar.rect.height);
				tempEpisodeLevel++;
				levelCountText.text = tempEpisodeLevel.ToString();
			}
			
			progressBarText.text = tempCurrentProgress.ToString("F0") + "/" + tempTargetDistance.ToString("F0");
			progressBarAdd.sizeDelta = new Vector2((tempCurrentProgress /tempTargetDistance ) * PROGRESSBAR_MAXSIZE, progressBarAdd.rect.height);

            // The sound start is raised only once per count-up.
            if (!pointCounterSoundPlaying)
            {
                OnPointCount(true);
                pointCounterSoundPlaying = true;
            }
		}
		else
		{
			// After counting ends, the texts snap to the episode's stored values, so the final
			// display matches GameInfo rather than the animated copies.
			levelCountText.text = GameInfo.SelectedEpisode.Level.ToString();
			lastScoreCountText.text = ((int)CarInfo.metersTravelled) + (string.Empty);
			bestScoreCountText.text = GameInfo.SelectedEpisode.BestScore.ToString();
			
			progressBarText.text = GameInfo.SelectedEpisode.CurrentProgress.ToString() +"/"+ GameInfo.SelectedEpisode.LevelTarget.ToString();
			progressBarAdd.sizeDelta = new Vector2( ( (float)GameInfo.SelectedEpisode.CurrentProgress / (float)GameInfo.SelectedEpisode.LevelTarget) * PROGRESSBAR_MAXSIZE, progressBarAdd.rect.height);

			UIManagerGame.playResultAnimation = false;
			AnimationManager.instance.PlayResultHighScore();

            OnPointCount(false);
            pointCounterSoundPlaying = false;
        }
        if (bonusCounter)
        {
            // A multiplier of 1.25 displays as "+25%"; the flip bonus is the flip count times
            // SPIN_BONUS.
            tripBonusCountText.text = "+" + Mathf.Round((BoosterHandler.levelTripMultiplier * 100) - 100) + "%";
            flipBonusCountText.text = "+" + StatsCounter.flipCount * Constants.SPIN_BONUS;
            bonusCounter = false;
        }
	}

	/// <summary>
	/// Every call first hides all tabs, the character animation and both cameras, then the chosen
	/// case turns back on only what it needs. The tabs array needs at least six entries, and
	/// unknown names fall back to the settings tab.
	/// </summary>
	public void SelectTab(string tab)
	{
		AnimationManager.instance.PlayCharacterSettings(false);
        CharacterSettings.instance.enableCamera(false);
        mainCamera.enabled = false;

        foreach (GameObject tabi in tabs)
        {
            tabi.gameObject.SetActive(false);
        }

        switch (tab)
		{
			// Exit is the only case that closes the panel and restores the menu camera setup and
			// the main camera.
			case "Exit":
                settingsPanel.SetActive(false);
                CharacterSettings.instance.changeCameraSettings(Enums.UIState.Menu);
                CharacterSettings.instance.enableCamera(true);
                mainCamera.enabled = true;
                break;

			case "Store":
				tabs[0].gameObject.SetActive(true);
				break;
			
			case "Character":
				tabs[1].gameObject.SetActive(true);
                CharacterSettings.instance.changeCameraSettings(Enums.UIState.Settings);
                CharacterSettings.instance.enableCamera(true);
                AnimationManager.instance.PlayCharacterSettings(true);
                break;
			
			case "Settings":
				tabs[2].gameObject.SetActive(true);
				break;
			
			case "Stats":
				tabs[3].gameObject.SetActive(true);
				GooglePlayGameServicesPanel.SetActive(true);
				break;

			case "Help":
				tabs[4].gameObject.SetActive(true);
                GameEvents.instance.OnHelpChangePageButtonClick(0);
				break;
			
			case "Credits":
				tabs[5].gameObject.SetActive(true);
				break;
		
			default:
				tabs[2].gameObject.SetActive(true);
				break;
		}
	}

	public void UpdateHealthText(int health, int hitForce)
	{
		// Four bands apply: above 70, 31 to 70, 0 to 30, and below 0, each with its own colour.
		if(health > 70)
		{
			healthText.color = new Color32(255, 255, 255, 255);
		}
		if(health <= 70 && health > 30)
		{
			healthText.color = new Color32(255, 237, 96, 255);
		}
		if(health <= 30 && health >= 0)
		{
			healthText.color = new Color32(255, 123, 75, 255);
		}
		if (health < 0)
		{
			healthText.color = new Color32(19, 132, 212, 255);
		}

		healthText.text =  health.ToString();
		// Hit force is always shown with a leading minus sign.
		hitForceText.text = "-" + hitForce.ToString();
	}

	#endregion

	#region Booster Panel Updating

	/// <summary>
	/// Equality and hash both use only BoosterEnumNmbr. This lets List.Contains find an entry by
	/// booster type using a probe object with no transform.
	/// </summary>
	public class Boosteri: IEquatable<Boosteri>
	{
		public Enums.BoosterItems BoosterName { get; set; }
		public RectTransform BoosterRectTransform { get; set; }
		public int BoosterEnumNmbr { get; set; }

		public override string ToString()
		{
			return "ID: " + BoosterRectTransform + "   Name: " + BoosterName;
		}

		public override int GetHashCode()
		{
			return BoosterEnumNmbr;
		}

		public bool Equals(Boosteri other)
		{
			if (other == null)
			{
				return false;
			}

			return (BoosterEnumNmbr.Equals(other.BoosterEnumNmbr));
		}

	}


	public void organizeBoosters()
	{
		// Spacing starts at 21. If 21 times the count exceeds the panel width, spacing shrinks to
		// fit; for example, width 84 with 5 boosters gives j = 0.8, spacing 16.8, and positions
		// -42, -25.2, -8.4, 8.4 and 25.2.
		float defaultMargin = 21.0f; //Distance between the boosters in panel.
		float boosterPanelWidth = boostersPanel.rect.width;

		if (boosters.Count != 0)
		{
			float j = boosterPanelWidth / (defaultMargin * boosters.Count);
			if (j < 1)
			{
				defaultMargin = j * defaultMargin;
			}
			for (int i = 0; i < boosters.Count; i++)
			{
				RectTransform rectTrans = boosters[i].BoosterRectTransform;
				rectTrans.localPosition = new Vector2(defaultMargin * i - (boosterPanelWidth / 2), 0.0f);

				boosters[i].BoosterRectTransform = rectTrans;
			}
		}
	}

	public void addNewBooster(Sprite boosterIcon, Enums.BoosterItems boosterName)
	{
		// The copy is parented with worldPositionStays false so it takes the panel's local space,
		// then the whole strip is laid out again.
		RectTransform booster = Instantiate(boosterPrefab);
		booster.GetComponentInChildren<Image>().sprite = boosterIcon;
		booster.transform.SetParent(boostersPanel, false);
		boosters.Add(new Boosteri() { BoosterName = boosterName, BoosterRectTransform = booster, BoosterEnumNmbr = (int)boosterName});
		organizeBoosters();
		
	}
	public void disappearBooster(Enums.BoosterItems boosterName)
	{
		// Only the first entry with that name is animated and scheduled for removal.
		if (boosters.Contains(new Boosteri() { BoosterEnumNmbr = ((int)boosterName) }))
		{
			for(int i = 0; i < boosters.Count; i++)
			{
				if (boosters[i].BoosterName == boosterName)
				{
					RectTransform temp = boosters[i].BoosterRectTransform;
					temp.GetComponent<Animator>().SetTrigger("Disappear");
					StartCoroutine(destroyBooster(i, temp));
					break;
				}
			}
		}
	}

	IEnumerator destroyBooster(int i, RectTransform temp)
	{
		yield return new WaitForSeconds(0.25f);
			// Removal matches by transform rather than by index, so entries that shift during the
			// 0.25 s wait do not matter.
			boosters.RemoveAll(b => b.BoosterRectTransform == temp);
			Destroy(temp.gameObject);
			organizeBoosters();

		
	}

	#endregion

	#region Ghost Gameplay Animation Hiding

	/// <summary>
	/// Affects the item and its active children: sprite renderers, text-mesh colour and 2D
	/// colliders are all turned back on.
	/// </summary>
	public void ShowItem(GameObject item)
	{
		var spriteRenderers = item.transform.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sp in spriteRenderers)
		{
			sp.enabled = true;
		}

		var textMeshes = item.transform.GetComponentsInChildren<TextMesh>();
		foreach (TextMesh tm in textMeshes)
		{
			tm.color = new Color(1,1,1,1);
		}

		var colliders = item.transform.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D bc in colliders)
		{
			bc.enabled = true;
		}
	}

	/// <summary>
	/// Mirrors ShowItem, making text meshes fully transparent and disabling renderers and colliders
	/// so the item neither shows nor collides.
	/// </summary>
	public void HideItem(GameObject item)
	{
		var spriteRenderers = item.transform.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer sp in spriteRenderers)
		{
			sp.enabled = false;
		}

		var textMeshes = item.transform.GetComponentsInChildren<TextMesh>();
		foreach (TextMesh tm in textMeshes)
		{
			tm.color = new Color(0, 0, 0,0);
		}

		var colliders = item.transform.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D bc in colliders)
		{
			bc.enabled = false;
		}
	}

	#endregion

	public void SetDialogueText(string value)
	{
		// Searches the scene by name on every call, so an object named "Dialog Text" with a
		// TextMesh must exist.
		GameObject.Find("Dialog Text").GetComponent<TextMesh>().text = value;
	}

	public void ChangeTimerColor(Color color)
	{
	}

	// UI STATE CHANGES
	public void UIStateChange(Enums.UIState newState)
	{
		// Acts only on a real change of state. Menu and Game reset timeScale to 1 and record the
		// state, and Game also plays its animation; Pause and any other value leave currentUIState
		// unchanged.
		if (GameManager.currentUIState != newState)
		{
			switch (newState)
			{
				case Enums.UIState.Menu:
					Time.timeScale = 1;
					GameManager.currentUIState = Enums.UIState.Menu;
					break;

				case Enums.UIState.Game:
					Time.timeScale = 1.0f;
					AnimationManager.instance.PlayGame();
					GameManager.currentUIState = Enums.UIState.Game;
					break;

				case Enums.UIState.Pause:

					break;

				default:

					break;
			}
		}
	}

	#region """""HighScore"""""

	/// <summary>
	/// Both high-score callbacks only log the response.
	/// </summary>
	public void UpdateScoresCallback(HighscoreResponse response)
	{

		Debug.Log("Näitä pitäs lätkiä käyttöliittymään: " + response.Highscores);

	}

	public void GetScoresCallback(HighscoreResponse response)
	{
		Debug.Log("Näitä pitäs lätkiä käyttöliittymään: " + response.Highscores);

	}

	#endregion
}
