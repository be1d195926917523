/*
 * Shared static AI car state. Each physics step sets isAir only while the rear, front and body
 * flags all hold, and accumulates airTime for that stretch.
 */
using UnityEngine;

public class AiCarInfo : MonoBehaviour {
	public static bool isRearAir, isFrontAir, isBodyAir, isAir, isScreeching;
	public static float RPM, MaxRPM, Speed, MaxSpeed, airTime;
	
	void FixedUpdate () {
		if(isRearAir == true && isFrontAir == true && isBodyAir == true){
			isAir = true;
			airTime += Time.deltaTime;
		}else{
			isAir = false;
			airTime = 0.0f;
		}
	}

}
