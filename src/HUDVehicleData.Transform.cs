/*
 * Gives the nested PanelClass a serialized local position and a scale starting at one.
 */
using UnityEngine;

public partial class HUDVehicleData
{
    public partial class PanelClass
    {
        [SerializeField] private Vector3 _localPosition;
        [SerializeField] private Vector3 _localScale = Vector3.one;
    }
}
