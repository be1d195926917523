/*
 * Plays a hit particle at the first contact point when this object hits anything whose name
 * contains New Terrain, then ignores further hits for one second.
 */
using UnityEngine;

public class HeadCollision : MonoBehaviour {

	public GameObject hitParticle;

	public bool stillTouching;

	// Use this for initialization
	private void Start () {
		hitParticle.GetComponent<Renderer>().sortingLayerName = "FrontOfStuff";
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	private void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.name.Contains("New Terrain")) {
            if (!stillTouching)
            {
                stillTouching = true;
                var collPoint = coll.contacts;
                hitParticle.transform.position = collPoint[0].point;
                hitParticle.GetComponent<ParticleSystem>().Play();
                // ResetGroudHit clears stillTouching after one second, so at most one burst plays
                // per second.
                Invoke("ResetGroudHit", 1);
            }
        }
	}

	private void ResetGroudHit()
	{
		stillTouching = false;
	}

}
