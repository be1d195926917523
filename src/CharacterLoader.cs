/*
 * On start, finds the object named Player Character, parents it here and snaps it to this object's
 * position and rotation.
 */
using UnityEngine;

public class CharacterLoader : MonoBehaviour {

	public GameObject playerCharacter;

	// Use this for initialization
	
	private void Start () {

		playerCharacter = GameObject.Find ("Player Character");
		playerCharacter.transform.parent = transform;

		playerCharacter.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		playerCharacter.transform.rotation = transform.rotation;
	}
}
