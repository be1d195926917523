/*
 * Shows an averaged frame rate on an attached GUIText, rewritten every updateInterval seconds.
 * Without a GUIText the component disables itself in Start.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
 	public float updateInterval = 0.5F;
 
 	private float accum = 0;
 	private int frames = 0;
 	private float timeleft; 
 	
 	void Start()
 	{
     	if(!GetComponent<GUIText>())
     	{
         	this.enabled = false;
         	return;
     	}
     
     	timeleft = updateInterval; 
 	}
 
 	void Update ()
 	{
    	timeleft -= Time.deltaTime;
     	// Each frame adds timeScale/deltaTime, so the shown figure is the mean of these scaled
     	// per-frame rates over the interval.
     	accum += Time.timeScale/Time.deltaTime;
     	++frames;
     
     	if(timeleft <= 0.0)
     	{
         	float fps = accum/frames;
         	string format = System.String.Format("FPS {0:F0}",fps);
         	GetComponent<GUIText>().text = format;
         
         	timeleft = updateInterval;
         	accum = 0.0F;
         	frames = 0;
     	}
 	}
}
