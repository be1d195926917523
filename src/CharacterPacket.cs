/*
 * A reward packet that points at one character part by its part type and index, which are matched
 * against CharacterPart entries when the packet is applied.
 */
using System;

public class CharacterPacket : Packet
{
    public override Enums.PacketType PacketType { get { return Enums.PacketType.Character; } }

    public int Index { get; set; }

    public Enums.CharacterPartType CharacterPartType { get; set; }
}
