/*
 * Grows the object's scale by 0.5 per second on each axis while playing and the game is not over.
 * Stop halts the growth and restores the scale captured in Start.
 */
using UnityEngine;

public class ScoreEffect : MonoBehaviour 
{
	Transform myTransform;
	bool isPlaying;
	Vector3 startSize;

	void Start()
	{
		myTransform = transform;
		startSize = myTransform.localScale;
	}

	void Update()
	{
		if(isPlaying && !GameManager.IsDead)
			myTransform.localScale += new Vector3(0.5f, 0.5f, 0.5f) * Time.deltaTime;
	}

	public void Restart()
	{
		myTransform.localScale = startSize;
	}

	public void Play()
	{
		isPlaying = true;
	}

	public void Stop()
	{
		isPlaying = false;
		Restart();
	}
}
