/// <summary>
/// Base for an objective, which only records whether the objective is done.
/// </summary>
public abstract class Objective
{
    public bool Done { get; set; }
}
