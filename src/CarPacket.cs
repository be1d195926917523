/// <summary>
/// A reward packet that names a vehicle and the kind of car reward, such as a key or an update.
/// </summary>
public class CarPacket : Packet
{
    public override Enums.PacketType PacketType { get { return Enums.PacketType.Car; } }

    public Enums.Vehicle VehicleCode { get; set; }

    public Enums.CarPacketType PacketCode { get; set; }
}
