using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#if UNITY_5
using FMOD.Studio;
#endif

public class BobSoundManager : SoundManager
{
	private static BobSoundManager _instance;
	
	public static BobSoundManager instance{
		get{
			if(_instance == null)
				_instance = GameObject.FindObjectOfType<BobSoundManager>();
			return _instance;
		}
	}

	public AnimationCurve GearShiftingAudioCurve;

	public FMODAsset WindOfChangeAsset;
	public FMODAsset MetalImpactAsset;
	public FMODAsset WindShieldImpactAsset;
	public FMODAsset TyreScreechAsset;
	public FMODAsset MetalScrapeAsset;
	public FMODAsset BoostAsset;
	public FMODAsset FlamesAsset;
	public FMODAsset ExplosionAsset;
	public FMODAsset GamePlayFX;
	public FMODAsset PrizeTadaa;
	public FMODAsset ItemCollect;
	public FMODAsset PointCountAsset;
	public FMODAsset CopterAsset;
	public FMODAsset TurboPffftAsset;


	FMODAsset EngineSoundAsset;

	Bellaria.FMOD.BellariaSound engine = null;
	Bellaria.FMOD.BellariaSound wind = null;
	Bellaria.FMOD.BellariaSound metalImpact = null;
	Bellaria.FMOD.BellariaSound windShieldBreak = null;
	Bellaria.FMOD.BellariaSound tyreScreech = null;
	Bellaria.FMOD.BellariaSound metalScrape = null;
	Bellaria.FMOD.BellariaSound landingBoost = null;
	Bellaria.FMOD.BellariaSound flames = null;
	Bellaria.FMOD.BellariaSound explosion = null;
	Bellaria.FMOD.BellariaSound playFX = null;
	Bellaria.FMOD.BellariaSound giftOpen = null;
	Bellaria.FMOD.BellariaSound hitSound = null;
	Bellaria.FMOD.BellariaSound itemCollect = null;
	Bellaria.FMOD.BellariaSound pointCount = null;
	Bellaria.FMOD.BellariaSound copterSound = null;
	Bellaria.FMOD.BellariaSound turboPffft = null;

	float carMaxSpeed = 100;
	bool isRubberBurning;
	bool isTyreScreeching;

	// Use this for initialization
	void Start ()
	{
		base.Start();

		SetEvents();
		LoadSFX();
		metalScrape.Pause(true);
	}

	protected void LoadSFX(){
		SelectEngineSound(Car.instance.EngineSoundAsset, carMaxSpeed);
		wind = new Bellaria.FMOD.BellariaSound(WindOfChangeAsset,true,"car_angle","force");
		metalImpact = new Bellaria.FMOD.BellariaSound(MetalImpactAsset);
		landingBoost = new Bellaria.FMOD.BellariaSound(BoostAsset);
		windShieldBreak = new Bellaria.FMOD.BellariaSound(WindShieldImpactAsset);
		tyreScreech = new Bellaria.FMOD.BellariaSound(TyreScreechAsset,"rpm",true);
		metalScrape = new Bellaria.FMOD.BellariaSound(MetalScrapeAsset,true,"speed","volume");
		flames = new Bellaria.FMOD.BellariaSound(FlamesAsset);
		explosion = new Bellaria.FMOD.BellariaSound(ExplosionAsset);
		playFX = new Bellaria.FMOD.BellariaSound(GamePlayFX);
		giftOpen = new Bellaria.FMOD.BellariaSound(PrizeTadaa);
		itemCollect = new Bellaria.FMOD.BellariaSound(ItemCollect);
		copterSound = new Bellaria.FMOD.BellariaSound(CopterAsset);
		pointCount = new Bellaria.FMOD.BellariaSound(PointCountAsset,"pitch",false);
		turboPffft = new Bellaria.FMOD.BellariaSound(TurboPffftAsset,"speed",false);
	}

	public void SelectEngineSound(FMODAsset sound, float maxSpeed){
		EngineSoundAsset = sound;
		carMaxSpeed = maxSpeed;

		if(engine != null)
			engine.StopAndRelease(true);
		engine = new Bellaria.FMOD.BellariaSound(EngineSoundAsset,"rpm",true);
	}
	
	void Update(){
		if(SoundManager.SFXEnabled){
		if(engine != null)
			engine.SetParameter(Mathf.Lerp(0.2f, 1f, GearShiftingAudioCurve.Evaluate(CarInfo.Speed / carMaxSpeed)));


		if(CarInfo.isRubberBurning && !isRubberBurning){
			isRubberBurning = true;
			PlayTireScreech();
		}else if(!CarInfo.isRubberBurning && isRubberBurning){
			isRubberBurning = false;
			StopTireScreech();}

		if(CarInfo.isScreeching && !isTyreScreeching){
			isTyreScreeching = true;
			PlayTireScreech();
		}else if(!CarInfo.isScreeching && isTyreScreeching){
			isTyreScreeching = false;
			StopTireScreech();}


		if(tyreScreech != null && isRubberBurning == true){
		    tyreScreech.SetParameter(Mathf.Lerp(0.0f, 1f, GearShiftingAudioCurve.Evaluate(CarInfo.Speed / 70)));
		}
		else if(tyreScreech != null && isTyreScreeching == true){
		    tyreScreech.SetParameter(Mathf.Lerp(1f, 0f, GearShiftingAudioCurve.Evaluate(CarInfo.Speed / 100)));
		}
		
		if(wind != null){
		wind.SetParameter(Mathf.Lerp(0f, 1f, Mathf.Abs(CarInfo.airingAngle)),"car_angle");
		wind.SetParameter(Mathf.Lerp(0f, 1f, CarInfo.airHeight / 40f),"force");
		}

		if(GameInfo.SelectedVehicle.PrefabName == "RallyCarOne" && GameManager.LevelStarted == true){
			if(CarInfo.isBraking == true && CarInfo.isRubberBurning == true){
				if(turboPffft.GetPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING)
					turboPffft.Start(true);
				turboPffft.SetParameter(Mathf.Lerp(0.45f, 1f, GearShiftingAudioCurve.Evaluate(CarInfo.Speed / carMaxSpeed)));
			}else{
				turboPffft.Stop(true);
			}
		}else{
			if(turboPffft.GetPlaybackState() != FMOD.Studio.PLAYBACK_STATE.STOPPED)
				turboPffft.Stop(true);
		}
		}
	}

	public void PlayFX(bool play){
		if(play == true){
			if(SoundManager.SFXEnabled)	
			playFX.Start(true);
		}else{
			playFX.Stop(true);
		}
	}

	public void PlayCopter(bool play){
		if(play == true){
			if(SoundManager.SFXEnabled)
				copterSound.Start(true);
		}else{
			copterSound.Stop(true);
		}
	}

	public void PlayTireScreech(){
        if(SoundManager.SFXEnabled)
			tyreScreech.Pause(false);
	}

	public void StopTireScreech(){       
        if(SoundManager.SFXEnabled)
			tyreScreech.Pause(true);
	}

	public void PlayFlames(bool play){
       
		if(play == true){
			if(SoundManager.SFXEnabled)
			flames.Start(true);
		}else{
			flames.Stop(true);
		}
	}

	public void PlayItemCollect(){
		if(SoundManager.SFXEnabled)
		itemCollect.PlayOneShot();
	}

	public void PlayExplode(){
		if(SoundManager.SFXEnabled)
		explosion.PlayOneShot();
	}

	public void PlayPointCount(bool play){
		if(play == true){
			if(SoundManager.SFXEnabled){
				pointCount.Start(true);
				StartCoroutine("PlayPointCountTilulii");
			}
		}else{
			pointCount.Stop(true);
			StopCoroutine("PlayPointCountTilulii");
		}		
	}

	IEnumerator PlayPointCountTilulii() {
		var duration = 3.5f;
		var currentTime = 0.0f;

		float pitch = 0;

		while (currentTime < duration) {
			pitch = Mathf.Lerp(0, 1, currentTime / duration);

			pointCount.SetParameter(pitch);

			// update the current time
			currentTime += Time.unscaledDeltaTime;


			// wait a frame and return to the while loop
			yield return null;
		}
		print (pitch);
		musicSelect.SetParameter(0);
		yield break;
	}

	public void PlayObstacleHit(FMODAsset sound){
		if(SoundManager.SFXEnabled){
			hitSound = new Bellaria.FMOD.BellariaSound(sound);			
			hitSound.Start(true);
		}
	}

	public void PlayGiftOpening(){
		if(SoundManager.SFXEnabled)
			giftOpen.Start(true);
	}

	private void Scrape(float force, float volume, bool play){

		if(SoundManager.SFXEnabled){
		if(play){
			if(metalScrape.GetPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING)
				metalScrape.Start(true);
			metalScrape.Pause(false);
			metalScrape.SetParameter(force,"speed");
			metalScrape.SetParameter(volume,"volume");
		}else{
			if(metalScrape.GetPlaybackState() != FMOD.Studio.PLAYBACK_STATE.STOPPED && 
			   metalScrape.GetPlaybackState() != FMOD.Studio.PLAYBACK_STATE.STOPPING )
			metalScrape.Stop(true);
		}
		}
	}

	void PlayImpact(float force){

		if(SoundManager.SFXEnabled){
			int randImpact = UnityEngine.Random.Range(0,2);
			if(randImpact == 0)
				windShieldBreak.PlayOneShot();
			else if(randImpact == 1)
				metalImpact.PlayOneShot();
		}
			
	}

	void PlayLandingBoost(){

		if(SoundManager.SFXEnabled)
	    landingBoost.PlayOneShot();
	}

	public void HackResumeFromPause(){
		if(SoundManager.SFXEnabled){
		tyreScreech.Pause(true);
		metalScrape.Pause(true);
		}
	}

	public float SelectMusicTrack(Enums.Episode episode){
		if(SoundManager.MusicEnabled){
		float mode = 0;
		switch(episode){
			case(Enums.Episode.CityOne):
			mode = 0.15f;
			break;
			case(Enums.Episode.CanyonOne):
			mode = 0.25f;
			break;
			case(Enums.Episode.WinterOne):
			mode = 0.35f;
			break;
		}
		return mode;
		}else{
			Debug.Log("EI PITÄISI TULLA TÄNNE");
			return 0;
		}
    }

	public void ChangeMusicTrack(Enums.UIState uiState){
		
		float mode = 0f;
		if(SoundManager.MusicEnabled){
		switch(uiState){
			case(Enums.UIState.Menu):
			mode = 0.0f;
			break;
			
			case(Enums.UIState.Game):
			mode = SelectMusicTrack(GameInfo.SelectedEpisode.Code);
			break;
		}
	
		musicSelect.SetParameter(mode, "transition");
		}
	}

	void OnDisable(){
		base.OnDisable();
		ClearEvents();
	}


   //Handles the events subscription
	protected void SetEvents(){
		CarPartsBreaker.OnCarPart += PlayImpact;
		CarBody.OnCarScreech += Scrape;
		Car.OnLandingBoost += PlayLandingBoost;
		GameInit.OnMusicChange += ChangeMusicTrack;
		GameEvents.OnMusicChange += ChangeMusicTrack;
		GameManager.OnPlayFX += PlayFX;
		MotorBreaker.OnFire += PlayFlames;
		MotorBreaker.OnExplode += PlayExplode;
		FlyingObstacle.OnHitSound += PlayObstacleHit;
		PacketButton.OnOpenSound += PlayGiftOpening;
		CollectableBox.OnItemCollect += PlayItemCollect;
		UIManagerGame.OnPointCount += PlayPointCount;
		BoosterHandler.OnCopter += PlayCopter;
	}

	//Handles the events subscription
	protected void ClearEvents(){
		CarPartsBreaker.OnCarPart -= PlayImpact;
		CarBody.OnCarScreech -= Scrape;
		Car.OnLandingBoost -= PlayLandingBoost;
		GameInit.OnMusicChange -= ChangeMusicTrack;
		GameEvents.OnMusicChange -= ChangeMusicTrack;
		GameManager.OnPlayFX -= PlayFX;
		MotorBreaker.OnFire -= PlayFlames;
		MotorBreaker.OnExplode -= PlayExplode;
		FlyingObstacle.OnHitSound -= PlayObstacleHit;
		PacketButton.OnOpenSound -= PlayGiftOpening;
		CollectableBox.OnItemCollect -= PlayItemCollect;
		UIManagerGame.OnPointCount -= PlayPointCount;
		BoosterHandler.OnCopter -= PlayCopter;
	}
}
