/*
 * Holds one character part's type, index and ownership. Load restores only ownership, so the type
 * and index must be set separately.
 */
using System;

public class CharacterPart
{
    public CharacterPart()
    {
    }

    public void Load(SerializableCharacterPart characterPart)
    {
        Owned = characterPart.Owned;
    }
    #region Getters and Setters
    public int Index { get; set; }

    public Enums.CharacterPartType CharacterPartType { get; set; }
    
	public bool Owned { get; set; }
    #endregion
}
