/// <summary>
/// A reward packet naming the episode that should receive one more packet.
/// </summary>
public class EpisodePacket : Packet
{
    public override Enums.PacketType PacketType { get { return Enums.PacketType.Episode; } }

    public Enums.Episode EpisodeCode { get; set; }
}
