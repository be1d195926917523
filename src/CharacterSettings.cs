/*
 * Shows and stores the player's character look. Five part indices (body, face, hair, clothes, hat)
 * and a randomizer flag are kept in PlayerPrefs behind lazily cached static properties. With the
 * randomizer on, Start steps each part to an owned choice through the Change methods, which save
 * the new index; with it off, Start applies the saved indices through the Set methods, which only
 * swap sprites. SelectNextAvailable walks PlayerProgression.CharacterParts of one type to find an
 * owned entry. changeCameraSettings places the character and sizes its camera viewport for each UI
 * state, using the screen aspect taken in Start.
 */
using UnityEngine;
using System.Linq;

public class CharacterSettings : MonoBehaviour
{
    // Avoid each time calling GetInt from PlayerPrefs
    private const string SELECTED_HAT_INDEX = "SELECTED_HAT_INDEX";
    private const string SELECTED_HAIR_INDEX = "SELECTED_HAIR_INDEX";
    private const string SELECTED_FACE_INDEX = "SELECTED_FACE_INDEX";
    private const string SELECTED_CLOTHES_INDEX = "SELECTED_CLOTHES_INDEX";
    private const string SELECTED_BODY_INDEX = "SELECTED_BODY_INDEX";
    private const string IS_RANDOMIZER_ON = "IS_RANDOMIZER_ON";

    /// <summary>
    /// These are null until the first read; each property then loads its key once, and its setter
    /// writes PlayerPrefs and the cache together.
    /// </summary>
    private static bool? _isRandomizerOn;
    private static int? _selectedHatIndex;
    private static int? _selectedHairIndex;
    private static int? _selectedFaceIndex;
    private static int? _selectedClothesIndex;
    private static int? _selectedBodyIndex;

    /// <summary>
    /// This is filled on the first read of instance and kept afterwards.
    /// </summary>
    private static CharacterSettings _instance; 
    
    public static bool IsRandomizerOn
    {
        get
        {
            if (!_isRandomizerOn.HasValue)
            {
                // The default is "TRUE", and any stored text other than exactly "FALSE" reads as
                // on.
                _isRandomizerOn = PlayerPrefs.GetString(IS_RANDOMIZER_ON, "TRUE") == "FALSE" ? false : true;
            }

            return _isRandomizerOn.Value;
        }
        set
        {
            var _isRandomizerString = string.Empty;
            if (value)
            {
                _isRandomizerString = "TRUE";
            }
            else
            {
                _isRandomizerString = "FALSE";
                // Turning the randomizer off also marks the character as customised; turning it
                // back on does not undo that.
                PlayerProgression.Statsit.CustomizedCharacter = true;
            }

            PlayerPrefs.SetString(IS_RANDOMIZER_ON, _isRandomizerString);
            _isRandomizerOn = value;
        }
    }

    /// <summary>
    /// Each index defaults to 0 when its key has never been saved.
    /// </summary>
    private static int SelectedHatIndex
    {
        get
        {
            if (!_selectedHatIndex.HasValue)
            {
                _selectedHatIndex = PlayerPrefs.GetInt(SELECTED_HAT_INDEX, 0);
            }
            return _selectedHatIndex.Value;
        }
        set
        {
            PlayerPrefs.SetInt(SELECTED_HAT_INDEX,  value);
            _selectedHatIndex = value;
        }
    }

    private static int SelectedHairIndex
    {
        get
        {
            if (!_selectedHairIndex.HasValue)
            {
                _selectedHairIndex = PlayerPrefs.GetInt(SELECTED_HAIR_INDEX, 0);
            }
            return _selectedHairIndex.Value;
        }
        set
        {
            PlayerPrefs.SetInt(SELECTED_HAIR_INDEX,  value);
            _selectedHairIndex = value;
        }
    }

    private static int SelectedFaceIndex
    {
        get
        {
            if (!_selectedFaceIndex.HasValue)
            {
                _selectedFaceIndex = PlayerPrefs.GetInt(SELECTED_FACE_INDEX, 0);
            }
            return _selectedFaceIndex.Value;
        }
        set
        {
            PlayerPrefs.SetInt(SELECTED_FACE_INDEX,  value);
            _selectedFaceIndex = value;
        }
    }

    private static int SelectedClothesIndex
    {
        get
        {
            if (!_selectedClothesIndex.HasValue)
            {
                _selectedClothesIndex = PlayerPrefs.GetInt(SELECTED_CLOTHES_INDEX, 0);
            }
            return _selectedClothesIndex.Value;
        }
        set
        {
            PlayerPrefs.SetInt(SELECTED_CLOTHES_INDEX,  value);
            _selectedClothesIndex = value;
        }
    }

    private static int SelectedBodyIndex
    {
        get
        {
            if (!_selectedBodyIndex.HasValue)
            {
                _selectedBodyIndex = PlayerPrefs.GetInt(SELECTED_BODY_INDEX, 0);
            }
            return _selectedBodyIndex.Value;
        }
        set
        {
            PlayerPrefs.SetInt(SELECTED_BODY_INDEX, value);
            _selectedBodyIndex = value;
        }
    }

    public static CharacterSettings instance
    {
        get
        {
            if (_instance == null)
            {
                // If the scene has no CharacterSettings this stays null, and the lookup runs again
                // on the next read.
                _instance = FindObjectOfType<CharacterSettings>();
            }
            return _instance;
        }
    }
    
    

    public Camera camera;
   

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
  
    public Sprite[] FaceSprites;
    public Sprite[] HairSprites;
    public Sprite[] DecorationSprites;
    public Sprite[] HatSprites;
    public Sprite[] BodySprites;
    public Sprite[] HandSprites;
    public Sprite[] GlovesSprites;
    public Sprite[] ClothesSprites;
    public Sprite[] LegSprites;
    public Sprite[] ShoeSprites;

    
    private float windowAspect;
    Rect rect;

    void Start()
    {
        if(IsRandomizerOn)
        {
            // Each part steps one position forward or back from its saved index to the nearest
            // owned entry and is saved, so the look changes whenever another owned entry exists.
            ChangeBody(1);
            ChangeFace(1);
            ChangeHair(-1);
            ChangeClothes(-1);
            ChangeHat(1);
        }
        else
        {
            // Saved indices are applied as they are, without checking ownership.
            SetBody(SelectedBodyIndex);
            SetFace(SelectedFaceIndex);
            SetHair(SelectedHairIndex);
            SetClothes(SelectedClothesIndex);
            SetHat(SelectedHatIndex);
        }

        // windowAspect stays 0 until this line sets it.
        windowAspect = (float)Screen.width / (float)Screen.height;
        changeCameraSettings(GameManager.currentUIState);

    
    }

    public void changeCameraSettings(Enums.UIState newState)
    {  
        // The method edits a copy of the viewport rect and writes it back at the end, because
        // Camera.rect is a struct property.
        rect = camera.rect;
        switch (newState)
        {
            case Enums.UIState.Menu:
                transform.localPosition = new Vector3(0.6f, 1f, -0.5f);
                camera.backgroundColor = new Color32(0, 0, 0, 255);
                camera.orthographicSize = 1.4f;
                // Horizontal values are divided by the aspect so the viewport stays square on
                // screen: at 1920x1080 (aspect 1.778) the width is 0.054 of 1920 and the height
                // 0.096 of 1080, both about 104 px.
                rect.x = (0.0385f / windowAspect);
                rect.y = 0.87f;
                rect.width = (0.096f / windowAspect);
                rect.height = 0.096f;
                camera.depth = 20;
                break;
            // Game uses the same layout as Menu.
            case Enums.UIState.Game:
                transform.localPosition = new Vector3(0.6f, 1f, -0.5f);
                camera.backgroundColor = new Color32(0, 0, 0, 255);
                camera.orthographicSize = 1.4f;
                rect.x = (0.0385f / windowAspect);
                rect.y = 0.87f;
                rect.width = (0.096f / windowAspect);
                rect.height = 0.096f;
                camera.depth = 20;
                break;
            case Enums.UIState.Settings:
                transform.localPosition = new Vector3(0, 0.9f, -0.5f);
                camera.backgroundColor = new Color32(34, 187, 255, 255);
                camera.orthographicSize = 1.8f;
                // At aspect 1.778, x is -0.2166 + 0.4089, about 0.19, and width is about 0.29.
                rect.x = -(0.385f / windowAspect) + windowAspect * 0.23f;
                rect.y = 0.2f;
                rect.width = (0.52f / windowAspect);
                rect.height = 0.65f;
                camera.depth = 20;
                break;
            default:
                transform.localPosition = new Vector3(0.6f, 1f, -0.5f);
                camera.backgroundColor = new Color32(0, 0, 0, 255);
                camera.orthographicSize = 1.4f;
                rect.x = (0.0385f / windowAspect);
                rect.y = 0.87f;
                rect.width = (0.096f / windowAspect);
                rect.height = 0.096f;
                // Any other state keeps the Menu layout but uses depth 0 instead of 20.
                camera.depth = 0;
                break;
        }
        camera.rect = rect;
    }

    public void enableCamera(bool value)
    {
        camera.enabled = value;
    }

    /// <summary>
    /// When direction is not 0, the type must have at least one owned part, or the loop never ends.
    /// </summary>
    private int SelectNextAvailable(Enums.CharacterPartType switchPart, int direction, int currentIndex)
    {
        bool foundNextAvailable = false;
        int returnedIndex = 0;
        int tmpVar = currentIndex;

        // Indices are positions in this filtered list, in CharacterParts order, and are then used
        // on the sprite arrays, so those arrays follow the same order.
        var CharactersByType = PlayerProgression.CharacterParts.Where(x => x.CharacterPartType == switchPart).ToList();
        int length = CharactersByType.Count;

        if (direction != 0)
        {
            while (!foundNextAvailable)
            {
                // The index wraps at both ends: with 4 parts, index 0 and direction -1 give 3, and
                // index 3 and +1 give 0. Unowned entries are skipped and the walk continues.
                tmpVar += direction;

                if (tmpVar < 0)
                {
                    tmpVar = length - 1;
                }
                if (tmpVar >= length)
                {
                    tmpVar = 0;
                }

                if (CharactersByType[tmpVar].Owned)
                {
                    returnedIndex = tmpVar;
                    foundNextAvailable = true;
                }

            }
        }
        
        // Direction 0 returns 0 without checking ownership.
        return returnedIndex;
        
    }

    /// <summary>
    /// The body index also picks the hand and leg sprites, so HandSprites and LegSprites need at
    /// least as many entries as BodySprites.
    /// </summary>
    public void ChangeBody(int direction)
    {
        int bodyIndex = 0;
        if(direction != 0)
        {
            bodyIndex = SelectNextAvailable(Enums.CharacterPartType.Body, direction, SelectedBodyIndex);
        }

        SelectedBodyIndex = bodyIndex;
       
        body.GetComponent<SpriteRenderer>().sprite = BodySprites[bodyIndex];

        handBack.GetComponent<SpriteRenderer>().sprite = HandSprites[bodyIndex];
        handFront.GetComponent<SpriteRenderer>().sprite = HandSprites[bodyIndex];
        legBack.GetComponent<SpriteRenderer>().sprite = LegSprites[bodyIndex];
        legFront.GetComponent<SpriteRenderer>().sprite = LegSprites[bodyIndex];
    }


    public void ChangeFace(int direction)
    {
        int faceIndex = 0;
        if (direction != 0)
        {
            faceIndex = SelectNextAvailable(Enums.CharacterPartType.Face, direction, SelectedFaceIndex);
        }

        SelectedFaceIndex = faceIndex;

        // The face choice swaps only the face decoration sprite.
        faceDecorations.GetComponent<SpriteRenderer>().sprite = DecorationSprites[faceIndex];
    }

    public void ChangeHair(int direction)
    {
        int hairIndex = 0;
        if (direction != 0)
        {
            hairIndex = SelectNextAvailable(Enums.CharacterPartType.Hair, direction, SelectedHairIndex);
        }

        SelectedHairIndex = hairIndex;

        hair.GetComponent<SpriteRenderer>().sprite = HairSprites[hairIndex];
    }

    public void ChangeClothes(int direction)
    {
        int clothesIndex = 0;
        if (direction != 0)
        {
            clothesIndex = SelectNextAvailable(Enums.CharacterPartType.Clothes, direction, SelectedClothesIndex);
        }

        SelectedClothesIndex = clothesIndex;

        // The clothes index also picks the shoe and glove sprites, which both sides share.
        clothes.GetComponent<SpriteRenderer>().sprite = ClothesSprites[clothesIndex];

        shoeFront.GetComponent<SpriteRenderer>().sprite = ShoeSprites[clothesIndex];
        shoeBack.GetComponent<SpriteRenderer>().sprite = ShoeSprites[clothesIndex];
        gloveFront.GetComponent<SpriteRenderer>().sprite = GlovesSprites[clothesIndex];
        gloveBack.GetComponent<SpriteRenderer>().sprite = GlovesSprites[clothesIndex];
    }

    public void ChangeHat(int direction)
    {
        int hatIndex = 0;
        if (direction != 0)
        {
            hatIndex = SelectNextAvailable(Enums.CharacterPartType.Hat, direction, SelectedHatIndex);
        }

        SelectedHatIndex = hatIndex;

        hat.GetComponent<SpriteRenderer>().sprite = HatSprites[hatIndex];
    }

    /// <summary>
    /// Set methods apply an index without saving it.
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
