/*
 * Advances the attached particle system each frame by real elapsed time, so it keeps animating
 * even when Time.timeScale is zero.
 */
using UnityEngine;

public class ParticaleAnimator : MonoBehaviour 
{
    ParticleSystem particle;
    double lastTime;
    
    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
        particle.Simulate(deltaTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
