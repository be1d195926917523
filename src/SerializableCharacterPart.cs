/// <summary>
/// One owned character part, found again by its type and index; CharacterPart.Load reads it back.
/// </summary>
[System.Serializable]
public class SerializableCharacterPart
{
	public Enums.CharacterPartType CharacterPartType;
	public int Index;
	public bool Owned;
}
