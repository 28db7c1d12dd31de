// Stand-in for AGXUnity.Utils.Extensions: the conversions of Unity's left-handed poses to AGX's right-handed ones (physics package stand-in).
using UnityEngine;

namespace AGXUnity.Utils
{
    public static class Extensions
    {
        public static agx.Vec3 ToHandedVec3(this Vector3 v) => new agx.Vec3(-v.x, v.y, v.z);

        public static agx.Quat ToHandedQuat(this Quaternion q) => new agx.Quat(-q.x, q.y, q.z, -q.w);
    }
}
