/*
 * Counts flips from the car's rotation, adds time, distance and death totals to
 * PlayerProgression.Statsit, and reports achievements and unlock events. While the level runs,
 * Update sums signed frame-to-frame angle changes into spin and scores a flip whenever that sum
 * passes 270 degrees. A scoring streak then stays open until the car has been grounded for half a
 * second or nearly stops, when ResetScore plays the final feedback. UpdateStats is the end-of-run
 * entry point.
 */
using Bellaria;
using Bellaria.AnalyticsSystem;
using Bellaria.GameServices;
using UnityEngine;

public class StatsCounter : MonoBehaviour
{
	
	private int spinScore = 0;
	private Vector2 lastForward;
	private Transform myTransform;
	private Rigidbody2D myRigidbody;
	
	public static bool Scoring = false;
	private float spin;
	private float checkInterval;
	
	/// <summary>
	/// Static and shared; OnDisable resets it to zero.
	/// </summary>
	public static int flipCount;
	
	public static StatsCounter instance;



    private void Awake()
    {
	    instance = this;
    }


	private void Start ()
	{
		myTransform = transform;
        lastForward = myTransform.right;
		myRigidbody = GetComponent<Rigidbody2D>();
	}

	private void Update ()
    {
	    if (GameManager.LevelStarted)
	    {
                
		    PlayerProgression.Statsit.OverallGametime += Time.deltaTime;
		    
		    if (!CarInfo.isAir)
		    {
			    checkInterval += Time.deltaTime;
		    }
		    else
		    {
			    checkInterval = 0f;
		    }
                
		    Vector2 forward = myTransform.right;
                
		    // Angle is unsigned (0–180); the cross product's z sign below gives direction, and
		    // counterclockwise turns come out negative. lastForward moves only when the change
		    // exceeds 0.01 degrees, so tinier turns build up until they pass that mark instead of
		    // being lost.
		    var deltaAngle = Vector3.Angle(forward, lastForward);
                
		    if (deltaAngle > 0.01)
		    {
			    var cross = Vector3.Cross(forward, lastForward);
			    if (cross.z < 0) deltaAngle = -deltaAngle;
			    spin += deltaAngle;
			    lastForward = forward;
		    }
                
		    // The first flip needs 270 degrees. Afterwards spin restarts at -90 or 90 against its
		    // sign, so another flip the same way needs 360 more, while a reversal needs 180.
		    // Example: spin 275 scores and becomes -90, then scores again at 271 or at -271.
		    if(Mathf.Abs(spin) > 270)
		    {   
			    if (spin > 0)
			    {
				    spinScore += Constants.SPIN_BONUS;
				    flipCount += 1;
				    PlayerProgression.Statsit.Flips += 1;
				    AnimationManager.instance.PlayFeedbackFlip(spinScore, false);
			    }
			    else
			    {
				    spinScore += Constants.SPIN_BONUS;
				    flipCount += 1;
				    PlayerProgression.Statsit.Flips += 1;
				    AnimationManager.instance.PlayFeedbackFlip(spinScore, false);
			    }
			    
			    spin = spin > 0 ? -90 : 90;
			    Scoring = true;
		    }
                
		    if(Scoring)
		    {
			    // checkInterval grows only while CarInfo.isAir is false and resets while airborne.
			    // The streak therefore ends after 0.5 s of continuous ground contact, or when
			    // speed drops to 1 unit per second or below.
			    if (checkInterval > 0.5f || myRigidbody.velocity.sqrMagnitude <= 1)
			    {
				    CheckSuccession();
			    }
		    }
	    }
	}

    void OnDisable()
    {
        flipCount = 0;
    }

	private void CheckSuccession()
	{
		ResetScore();
	}
	
	private void ResetScore()
	{
		AnimationManager.instance.PlayFeedbackFlip(spinScore, true);
		spinScore = 0;
		checkInterval = 0;
		Scoring = false;
	}
	

	/// <summary>
	/// Each call adds one death and this run's CarInfo.metersTravelled to the totals before
	/// checking achievements.
	/// </summary>
	public void UpdateStats()
	{
		PlayerProgression.Statsit.MetersTravelled += CarInfo.metersTravelled;
		PlayerProgression.Statsit.Deaths += 1;
		CheckAchievements();
	}

	private void CheckAchievements()
	{
		// While the lifetime total is at most 5000, progress is reported with this run's jumped
		// meters cast to int. Once the total exceeds 5000, the else branch marks the achievement
		// done and reporting stops. The travelled-meters block below follows the same pattern with
		// 10000.
		if (PlayerProgression.Statsit.MetersJumpedAchCompleted == false
		  && PlayerProgression.Statsit.MetersJumped <= 5000)
		{
			if (PlayerProgression.Statsit.MetersJumpedAchCompleted == false)
			{
				BellariaGameService.Instance.OpenAchievement(AchieventType.Fly5000Meters, (int)CarInfo.metersJumped);
			}
		}
		else
		{
			PlayerProgression.Statsit.MetersJumpedAchCompleted = true;
		}

		if (PlayerProgression.Statsit.MetersTravelledAchCompleted == false 
		    && PlayerProgression.Statsit.MetersTravelled <= 10000)
		{
			if (PlayerProgression.Statsit.MetersTravelledAchCompleted == false)
			{
				BellariaGameService.Instance.OpenAchievement(AchieventType.Drive10000Meters, (int)CarInfo.metersTravelled);
			}
		}
		else
		{
			PlayerProgression.Statsit.MetersTravelledAchCompleted = true;
		}
		

		//track missions
		if (PlayerProgression.Statsit.UnlockCanyon && !PlayerProgression.Statsit.UnlockCanyonAchCompleted)
		{
			CustomAnalyticEvents.SendCustomData("GameEvent", "level_unlock", "Canyon");
			PlayerProgression.Statsit.UnlockCanyonAchCompleted = true;
			BellariaGameService.Instance.OpenAchievement(AchieventType.Canyon, 1);
		}
		if (PlayerProgression.Statsit.UnlockWinter && !PlayerProgression.Statsit.UnlockWinterAchCompleted)
		{
			CustomAnalyticEvents.SendCustomData("GameEvent", "level_unlock", "Winter");
			PlayerProgression.Statsit.UnlockWinterAchCompleted = true;
			BellariaGameService.Instance.OpenAchievement(AchieventType.Winter, 1);
		}
		if (PlayerProgression.Statsit.UnlockMonster && !PlayerProgression.Statsit.UnlockMonsterAchCompleted)
		{
			CustomAnalyticEvents.SendCustomData("GameEvent", "car_unlock", "Monster");
			PlayerProgression.Statsit.UnlockMonsterAchCompleted = true;
			BellariaGameService.Instance.OpenAchievement(AchieventType.Monster, 1);
		}
		if (PlayerProgression.Statsit.UnlockThunder && !PlayerProgression.Statsit.UnlockThunderAchCompleted)
		{
			CustomAnalyticEvents.SendCustomData("GameEvent", "car_unlock", "Thunder");
			PlayerProgression.Statsit.UnlockThunderAchCompleted = true;
			BellariaGameService.Instance.OpenAchievement(AchieventType.Thunder, 1);
		}
		if (PlayerProgression.Statsit.UnlockRally && !PlayerProgression.Statsit.UnlockRallyAchCompleted)
		{
			CustomAnalyticEvents.SendCustomData("GameEvent", "car_unlock", "Rally");
			PlayerProgression.Statsit.UnlockRallyAchCompleted = true;
			BellariaGameService.Instance.OpenAchievement(AchieventType.Rally, 1);
		}		
	}

}
