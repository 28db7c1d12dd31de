using UnityEngine;

public partial class ArmyExplosionEvent
{
    /// <summary>
    /// Where the event's meshes are parked while they are not shown.
    /// </summary>
    protected Vector3 unusedPosition;
}
