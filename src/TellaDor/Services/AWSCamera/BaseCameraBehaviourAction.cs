/*
 * Holds the shared PlayMaker fields of the camera actions, plus an angle clamp that wraps before
 * it clamps.
 */
namespace TellaDor.Services.AWSCamera
{
    using UnityEngine;

    using HutongGames.PlayMaker;

    public abstract class BaseCameraBehaviourAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmGameObject targetObject;
        public FsmObject cameraBehaviourData;

        /// <summary>
        /// Shifts max above min, wraps a into range by steps of 360, and, when a is still outside,
        /// returns the nearer limit. With min -30 and max 30, a 370 gives 10, a 100 gives 30 and a
        /// 200 gives -30.
        /// </summary>
        public static float ClampAngle(float a, float min, float max)
        {
            while (max < min) max += 360;

            while (a > max) a -= 360;
            while (a < min) a += 360;
            // A difference under 180 from the range midpoint means a lies nearer max.
            if (a > max)
            {
                if ((a - (max + min) * 0.5f) < 180)
                    return max;
                else
                    return min;
            }
            else
                return a;
        }
    }
}
