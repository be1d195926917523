/// <summary>
/// One vehicle's saved progress; Vehicle.Load reads it back.
/// </summary>
[System.Serializable]
public class SerializableVehicle
{
	public Enums.Vehicle VehicleId;
	public int Level;
	public int PacketCount;
	public bool Bought;
}
