/*
 * Keeps a static instance and a propeller trigger collider that starts disabled and is switched by
 * ToggleCollider. While it is on, touching anything whose root is tagged "terrain" calls
 * BoosterHandler.FlyDisabler.
 */
using UnityEngine;
 
public class Propeller : MonoBehaviour {

	public static Propeller instance;

	private Collider2D propellerColli;

	void Start () {

		instance = this;
		propellerColli = GetComponent<Collider2D>();
		propellerColli.enabled = false;
	}
	
	public void ToggleCollider(bool value)
	{
		propellerColli.enabled = value;
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.transform.root.transform.CompareTag("terrain"))
		{
			BoosterHandler.instance.FlyDisabler();
		}
	}

}
