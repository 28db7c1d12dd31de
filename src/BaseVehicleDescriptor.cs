using UnityEngine;

/// <summary>
/// A piece of a vehicle prefab that checks its own setup.
/// </summary>
public class BaseVehicleDescriptor : MonoBehaviour
{
    public string ValidateMsg { get; set; }

    public virtual bool ValidateDescriptor()
    {
        return true;
    }
}
