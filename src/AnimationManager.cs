/*
 * Drives the menu, character, hit-force and feedback-panel Animators by setting named triggers,
 * bools and floats, so game code calls one Play method instead of touching the animators itself.
 * Awake looks up every Animator by scene path, so each of those objects must exist when this
 * component wakes. Several Play methods also toggle the VHS noise overlay or refresh counters
 * through the UIManagerGame singleton, so menu animation and that UI stay in step.
 */
using UnityEngine;
using UnityEngine.UI;


public class AnimationManager : MonoBehaviour {

	private static AnimationManager _instance;
	/// <summary>
	/// Finds the AnimationManager in the scene on first access and caches it. Returns null if the
	/// scene has none.
	/// </summary>
	public static AnimationManager instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<AnimationManager>();
			}
			return _instance;
		}
	}

	public Animator animMenu, animPlayerCharacter;
	private Animator animHitForce, animFeedbackLeft, animFeedbackCenter, animFeedbackRight;

	public delegate void GameOverEventHandler(float distance);
    public static event GameOverEventHandler OnGameOver;

	void Awake(){
		// These GameObject.Find paths must match the scene hierarchy exactly. If an object is
		// renamed, Find returns null and the GetComponent call throws.
		animMenu = GameObject.Find("Menus/Animator").GetComponent<Animator>();
		animPlayerCharacter = GameObject.Find("Player Character/Animator").GetComponent<Animator>();
		animHitForce = GameObject.Find("Health Panel/HitForce Animation").GetComponent<Animator>();
		animFeedbackLeft = GameObject.Find("Feedbacks Panel/Left/Animator").GetComponent<Animator>();
		animFeedbackCenter = GameObject.Find("Feedbacks Panel/Center/Animator").GetComponent<Animator>();
		animFeedbackRight = GameObject.Find("Feedbacks Panel/Right/Animator").GetComponent<Animator>();
	} 
	
	public void PlayCharacterDriving(){
		// Reads the car's current speed only when called, so it has to be called repeatedly for
		// the animation blend to follow the car.
		animPlayerCharacter.SetFloat("CarSpeed", CarInfo.Speed);
	}

	public void PlayCharacterSettings(bool value){
		animPlayerCharacter.SetBool("Settings", value);
	}
	
	public void PlayGetHit(int hitForce){
		animHitForce.SetTrigger("getHit");
		animPlayerCharacter.SetTrigger("getHit");
	}
	
	public void PlayLoading(){
		animMenu.SetTrigger("Loading");
		animPlayerCharacter.SetTrigger("Off");
	}
	
	//Gameplay animation changes
	
	public void PlayIntro(){
		animMenu.SetTrigger("Intro"); 
		animPlayerCharacter.SetBool("Intro", true);
	}
	
	public void PlayMainMenu(){
		animMenu.SetTrigger("BackToStart");
		UIManagerGame.instance.VHSNoise.SetActive(false);
		UIManagerGame.instance.UpdatePacksCounter();
	}
	
	public void PlayGame(){
		animMenu.SetTrigger("Off");
		UIManagerGame.instance.VHSNoise.SetActive(false);
	}
	
	public void PlayPause(){
		animMenu.SetTrigger("Pause");
		UIManagerGame.instance.VHSNoise.SetActive(true);
	}
	
	public void PlayGameOver(){
		animMenu.SetTrigger("Gameover");
		animPlayerCharacter.SetBool("Gameover", true);
	}
	
	public void PlayResults(){
		animMenu.SetTrigger("Results");
		animPlayerCharacter.SetBool("Gameover", false);
	}
	
	public void PlayFeedback(Enums.Feedback feedback){
		switch (feedback) {
			case Enums.Feedback.Giftbox:
				// The count text is written before the trigger fires, so the animation shows the
				// updated packet count. The path is looked up again on every giftbox pickup.
				GameObject.Find("Feedbacks Panel/Left/Animator/Giftbox Feedback/Giftbox Count Text").GetComponent<Text>().text = PlayerProgression.PacketCount.ToString();
				animFeedbackLeft.SetTrigger("Pick Up Giftbox");
				animPlayerCharacter.SetTrigger("Pick Up");
				break;
			case Enums.Feedback.Repair:
				animFeedbackLeft.SetTrigger("Repair");
				animPlayerCharacter.SetTrigger("Pick Up");
				break;
			// Attention, NewHighScore, Achievement and any unlisted value play nothing.
			case Enums.Feedback.Attention:
				break;
			case Enums.Feedback.NewHighScore:
				break;
			case Enums.Feedback.Boost:
				animFeedbackCenter.SetTrigger("Boost1");
				animPlayerCharacter.SetTrigger("Boost");
				break;
			case Enums.Feedback.Achievement:
				break;
			default:
				break;
		}
	}
	
	public void PlayHighScore(){
		animMenu.SetTrigger("Highscore");
	}
	
	public void PlayResultHighScore(){
		animMenu.SetTrigger("ResultHighscore");
	}
	
	public void PlayUnlockEpisode(){
		animMenu.SetTrigger("UnlockEpisode");
	}
	
	public void PlayUnlockVehicle(){
		animMenu.SetTrigger("UnlockVehicle");
	}

	public void PlayPackets(){
		animMenu.SetTrigger("Packets");
	}
	
	public void PlayFeedbackFlip(int value, bool off){
		// Off is cleared before Add fires, so a panel that was switched off can show again. For
		// example, value 3 displays "+3".
		if(off){
			animFeedbackRight.SetBool("Flipbonus Off", true);
		}else{
			animFeedbackRight.SetBool("Flipbonus Off", false);
			animFeedbackRight.SetTrigger("Flipbonus Add");
			animFeedbackRight.transform.FindChild("Flipbonus Feedback/Content/Flipbonus Count Text").GetComponent<Text>().text = "+" + value;
		}
	}
}
