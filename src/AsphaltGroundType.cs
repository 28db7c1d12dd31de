/// <summary>
/// The kind of asphalt a scenery's roads have.
/// </summary>
public enum AsphaltGroundType
{
    ASPHALT
}
