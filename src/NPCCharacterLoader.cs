/*
 * Spawns one copy of NPCCharacterPrefab at start as a child of this object, with its world
 * position and rotation.
 */
using UnityEngine;

public class NPCCharacterLoader : MonoBehaviour
{
    public GameObject NPCCharacterPrefab;

    // Use this for initialization
    void Start ()
    {
        GameObject obj = Instantiate(NPCCharacterPrefab) as GameObject;

        obj.transform.parent = this.transform;
        // Set after parenting, as world values.
        obj.transform.position = new Vector3(this.transform.position.x, 
                                 this.transform.position.y, 
                                 this.transform.position.z);
        obj.transform.rotation = this.transform.rotation;
    }	
}
