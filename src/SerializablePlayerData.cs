using System.Collections.Generic;

/// <summary>
/// The saved game as BellariaUtils writes it to JSON. The lists start empty, so a new instance can
/// be handed to BellariaUtils.SaveBOBPlayerData, which adds the progression to them.
/// </summary>
[System.Serializable]
public class SerializablePlayerData
{
	public List<SerializableEpisode> Episodes = new List<SerializableEpisode>();
	public List<SerializableVehicle> Vehicles = new List<SerializableVehicle>();
	public List<SerializableCharacterPart> CharacterParts = new List<SerializableCharacterPart>();

	public string UserId;
	public int PacketCount;
	public float LongJumpRecord;
	public Stats Statsit;

	// DateTime ticks of the last packet session
	public long LastPacketSession;
}
