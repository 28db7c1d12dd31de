using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// A camera behaviour preset: how a logic camera follows its pivot or target.
    /// </summary>
    public interface ICameraBehaviourData
    {
        string ID { get; set; }
        PIVOT_TYPE PivotType { get; set; }
        CAMERA_BEHAVIOUR Behaviour { get; set; }
        GameObject Target { get; set; }
        Pivot Pivot { get; set; }
        ICameraBehaviourData Copy();
    }
}
