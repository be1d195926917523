/// <summary>
/// Base for reward packets; each subclass reports its own packet type.
/// </summary>
public abstract class Packet
{
    public abstract Enums.PacketType PacketType { get; }
}
