/// <summary>
/// Gameplay tags of scene objects, held by a MultiTag.
/// </summary>
public enum Tags
{
    Cone,
    BusStop,
    EscapeLane,
    ExpansionJoint,
    SnowPlow,
    PowerLine,
    RestrictedArea,
    DisabledInTM,
    LoadingArea,
    MineCrusher,
    Train,
    VehicleStoppedOnRoad
}
