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
    VehicleStoppedOnRoad,
    Vehicle_AGX,
    Fork_AGX,
    Pallet_AGX,
    Wall_AGX,
    Ground_AGX,
    Shelving_AGX,
    Load_AGX,
    Furniture_AGX
}
