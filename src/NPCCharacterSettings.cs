/*
 * Gives an NPC a random look when it starts. Change draws an index for body, face, hair, clothes
 * and hat independently, and the Set methods swap the matching sprites without saving anything.
 * Change is public, so calling it again rerolls the look.
 */
using UnityEngine;

public class NPCCharacterSettings : MonoBehaviour {

   
    public Transform body;
    public Transform handBack;
    public Transform handFront;
    public Transform legBack;
    public Transform legFront;
    public Transform hair;
    public Transform clothes;
    public Transform gloveBack;
    public Transform gloveFront;
    public Transform shoeBack;
    public Transform shoeFront;
    public Transform hat;
    public Transform faceDecorations;



    [Header("CharacterSprites")]
    public Sprite[] HairSprites;
    public Sprite[] DecorationSprites;
    public Sprite[] HatSprites;
    public Sprite[] BodySprites;
    public Sprite[] HandSprites;
    public Sprite[] GlovesSprites;
    public Sprite[] ClothesSprites;
    public Sprite[] LegSprites;
    public Sprite[] ShoeSprites;

    void Start()
    {
        Change();
    }

    /// <summary>
    /// Random.Range with ints excludes its maximum, so each index falls within its array; an empty
    /// array yields 0, and the lookup then throws.
    /// </summary>
    public void Change()
    {
        // Every NPC is randomly selected
        SetBody(Random.Range(0, BodySprites.Length));
        SetFace(Random.Range(0, DecorationSprites.Length));
        SetHair(Random.Range(0, HairSprites.Length));
        SetClothes(Random.Range(0, ClothesSprites.Length));
        SetHat(Random.Range(0, HatSprites.Length));
    }

    /// <summary>
    /// The hand and leg arrays are indexed by the body roll, so they need at least as many entries
    /// as BodySprites.
    /// </summary>
    private void SetBody(int index)
    {
        body.GetComponent<SpriteRenderer>().sprite = BodySprites[index];

        handBack.GetComponent<SpriteRenderer>().sprite = HandSprites[index];
        handFront.GetComponent<SpriteRenderer>().sprite = HandSprites[index];
        legBack.GetComponent<SpriteRenderer>().sprite = LegSprites[index];
        legFront.GetComponent<SpriteRenderer>().sprite = LegSprites[index];
    }

    private void SetFace(int index)
    {
        faceDecorations.GetComponent<SpriteRenderer>().sprite = DecorationSprites[index];
    }

    private void SetHair(int index)
    {
        hair.GetComponent<SpriteRenderer>().sprite = HairSprites[index];
    }

    /// <summary>
    /// Shoes and gloves follow the clothes roll in the same way.
    /// </summary>
    private void SetClothes(int index)
    {
        clothes.GetComponent<SpriteRenderer>().sprite = ClothesSprites[index];

        shoeFront.GetComponent<SpriteRenderer>().sprite = ShoeSprites[index];
        shoeBack.GetComponent<SpriteRenderer>().sprite = ShoeSprites[index];
        gloveFront.GetComponent<SpriteRenderer>().sprite = GlovesSprites[index];
        gloveBack.GetComponent<SpriteRenderer>().sprite = GlovesSprites[index];
    }

    private void SetHat(int index)
    {
        hat.GetComponent<SpriteRenderer>().sprite = HatSprites[index];
    }
    
}
