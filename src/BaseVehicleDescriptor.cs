using UnityEngine;

/// <summary>
/// A part of a vehicle prefab that can check its own set-up; ValidateMsg tells the first fault
/// found.
/// </summary>
public abstract class BaseVehicleDescriptor : MonoBehaviour
{
    public string ValidateMsg;

    public virtual bool ValidateDescriptor()
    {
        return true;
    }
}
