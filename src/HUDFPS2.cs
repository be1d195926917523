/*
 * Samples the frame rate about ten times a second and shows the cumulative average of those
 * samples on a GUIText. The text turns red when the average's whole-number part drops below the
 * previous sample's, and gray otherwise.
 */
using UnityEngine;

public class HUDFPS2 : MonoBehaviour
{
	int frameCount = 0;
	float dt = 0.0f;
	float fps = 0.0f;
	float updateRate = 10.0f;  // Update 10 times/sec

	private int qty;
	private float currentAvgFPS;
	private float previousAvgFPS;
	private float avgfps;

	private float UpdateCumulativeMovingAverageFPS(float newFPS)
	{
		qty += 1;
		// This is a cumulative moving average: samples 60 then 30 give 60, then 60 + (30 - 60) / 2
		// = 45.
		currentAvgFPS += (newFPS - currentAvgFPS) / qty;
		return currentAvgFPS;
	}

	void Start()
	{
		if(!GetComponent<GUIText>()) {
			enabled = false;
			return;
		}

	}
	
	void Update()
	{
		frameCount++;
		dt += Time.deltaTime;
		if (dt > 1.0f/updateRate)
		{
			fps = frameCount / dt ;
			frameCount = 0;
			// Subtracting the period instead of zeroing dt carries the leftover time into the next
			// window.
			dt -= 1.0f/updateRate;

			avgfps = UpdateCumulativeMovingAverageFPS(fps);

			// Display it
			string updatePerSecond = string.Format("AVGFPS {0:F1}",avgfps);
		
			if((int)avgfps < (int)previousAvgFPS)
			{
				GetComponent<GUIText>().color = Color.red;
			}
			else
			{
				GetComponent<GUIText>().color = Color.gray;
			}

			GetComponent<GUIText>().text = updatePerSecond;

			previousAvgFPS = avgfps;
		}
	}
}
