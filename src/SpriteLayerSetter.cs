/*
 * Copies one sorting layer, named after the enum value, and one sorting order onto whichever mesh,
 * particle or sprite renderer the object has; it also runs in the editor so the order shows while
 * editing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteLayerSetter : MonoBehaviour
{
    public Enums.SpriteLayer SpriteLayer;
    public int SortingNumber;

    void Start()
    {
        if (GetComponent<MeshRenderer>() != null)
        {
            // The enum name must match a sorting layer defined in the project.
            GetComponent<MeshRenderer>().sortingLayerName = SpriteLayer.ToString();
            GetComponent<MeshRenderer>().sortingOrder = SortingNumber;
        }
        if (GetComponent<ParticleSystem>() != null)
        {
            GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = SpriteLayer.ToString();
            GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = SortingNumber;
        }
        if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().sortingLayerName = SpriteLayer.ToString();
            GetComponent<SpriteRenderer>().sortingOrder = SortingNumber;
        }
    }
}
