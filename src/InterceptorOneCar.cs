/// <summary>
/// The first vehicle is available from the start and needs no packets. It names its prefab, path,
/// language keys and an RPM range of 0.15 to 0.35, builds a new InterceptorOneSettings each time
/// CarSettings is read, and reports Enums.Vehicle.First as its ID.
/// </summary>
public class InterceptorOneCar : Vehicle
{

    public override int PacketsNeeded { get { return 0; } }

    public override string PrefabName { get { return "InterceptorOne"; } }

	public override bool Available
	{
		get { return true; }
	}		

    public override string LanguageKey { get { return "Vehicle.First"; } }

    public override string DescriptionLanguageKey { get { return "Vehicle.FirstDescription"; } }

    public override BaseCarSettings CarSettings { get { return new InterceptorOneSettings(); } }

    public override string Name { get { return "Interceptor"; } }

    public override string Path { get { return "Vehicles/InterceptorOne"; } }

    public override float MinRpm { get { return 0.15f; } }

    public override float MaxRpm { get { return 0.35f; } }
      
    public override Enums.Vehicle GetID()
    {
        return Enums.Vehicle.First;
    }
}
