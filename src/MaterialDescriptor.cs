/// <summary>
/// Describes a part of a prefab whose materials are set up by the simulator mode's templates.
/// </summary>
public class MaterialDescriptor : BaseDescriptor
{
}
