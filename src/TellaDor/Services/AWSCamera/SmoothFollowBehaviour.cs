/*
 * PlayMaker camera actions. SmoothFollowBehaviour places its owner behind and above the target
 * from SmoothFollowCameraBehaviourData on entry. Each late update then eases yaw and height toward
 * the target's, sits Distance behind along the eased yaw and looks at the target.
 * VRCameraBehaviourAction adds nothing to its base.
 */
using HutongGames.PlayMaker;
using TellaDor.Services.AWSCamera;

namespace TellaDor.Services.AWSCamera
{
    [ActionCategory("JALTALOR Camera Behaviours")]
    public class SmoothFollowBehaviour : BaseCameraBehaviourAction
    {
        private UnityEngine.GameObject cachedObject;
        private UnityEngine.Transform myTransform;
        private UnityEngine.GameObject cachedTarget;
        private UnityEngine.Transform targetTransform;
        private SmoothFollowCameraBehaviourData sfData;

        public override void OnPreprocess()
        {
            base.OnPreprocess(); 
            // Enables late-update handling so that OnLateUpdate is called, after the frame's
            // regular updates.
            Fsm.HandleLateUpdate = true;
        }
        
        public override void OnEnter()
        {
            base.OnEnter();
            var data = cameraBehaviourData.Value;
            // The cast throws unless the data is SmoothFollowCameraBehaviourData.
            sfData = (SmoothFollowCameraBehaviourData)data;
            cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);
            myTransform = cachedObject.transform;

            cachedTarget = sfData.Target;
            targetTransform = cachedTarget.transform;
            // The entry offset uses world axes, so it ignores the target's rotation until the
            // first late update.
            myTransform.position = targetTransform.position + new UnityEngine.Vector3(0, sfData.Height, -sfData.Distance);
        }
        
        public override void OnLateUpdate()
        {
            if (ObjectUtil.IsNull(myTransform) || ObjectUtil.IsNull(targetTransform))
                return;

            // With Distance 10 the threshold is 30; at 35 units away the camera snaps above the
            // target and copies its rotation before easing.
            if (UnityEngine.Mathf.Abs(UnityEngine.Vector3.Distance(myTransform.position, targetTransform.position)) > UnityEngine.Mathf.Abs(sfData.Distance) + 20f)
            {
                myTransform.position = targetTransform.position + new UnityEngine.Vector3(0, sfData.Height, 0);
                myTransform.rotation = targetTransform.rotation;
            }

            var wantedRotationAngle = targetTransform.eulerAngles.y;
            var wantedHeight = targetTransform.position.y + sfData.Height;
            var currentRotationAngle = myTransform.eulerAngles.y;
            var currentHeight = myTransform.position.y;

            // The lerp factor is damping times frame time, e.g. 4 × 0.02 s = 0.08 of the remaining
            // gap per frame; LerpAngle takes the short way across 360 degrees.
            currentRotationAngle = UnityEngine.Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, sfData.RotationDamping * UnityEngine.Time.deltaTime);
            currentHeight = UnityEngine.Mathf.Lerp(currentHeight, wantedHeight, sfData.HeightDamping * UnityEngine.Time.deltaTime);

            var rotation = UnityEngine.Quaternion.Euler(0, currentRotationAngle, 0);
            myTransform.position = targetTransform.position;
            myTransform.position -= rotation * UnityEngine.Vector3.forward * sfData.Distance;
            // Replaces only y with the eased height and keeps the horizontal offset.
            myTransform.position = new UnityEngine.Vector3(myTransform.position.x, currentHeight, myTransform.position.z);
            myTransform.LookAt(targetTransform);
        }
    }

    [ActionCategory("JALTALOR Camera Behaviours")]
    public class VRCameraBehaviourAction : BaseCameraBehaviourAction
    { }
}
