/*
 * Checks that a camera pivot is set up correctly. If a joint is assigned, it must lock linear X
 * and Z motion, lock angular Y, and leave angular X and Z free. The pivot's local position must be
 * zero and its local rotation the identity. After that, base validation runs. Each failed check
 * writes ValidateMsg and returns false before any later check runs.
 */
using UnityEngine;
using PropertyModPackages;

public class CameraPivotDescritor : BaseVehicleDescriptor {

    [NotNull]
    public ConfigurableJoint joint;

    public override bool ValidateDescriptor()
    {
        // A null joint skips the joint checks entirely and goes on to the transform check.
        if (joint != null)
        {
            bool isOkJoint = CheckJoint();

            if (!isOkJoint)
                return false;
        }

        bool isOkTf = CheckTransform();
        if (!isOkTf)
            return false;

        return base.ValidateDescriptor();
    }

    bool CheckJoint()
    {
        return CheckLocked();
    }
    bool CheckLocked()
    {
        bool motionLocksOk = joint.xMotion == ConfigurableJointMotion.Locked && joint.zMotion == ConfigurableJointMotion.Locked;
        bool rotationLocksOk = joint.angularXMotion == ConfigurableJointMotion.Free && joint.angularYMotion == ConfigurableJointMotion.Locked && joint.angularZMotion == ConfigurableJointMotion.Free;

        if (!motionLocksOk) this.ValidateMsg = "Motion Lock Error. Please check";
        // If both groups fail, the rotation message overwrites the motion message, so only the
        // second one is reported.
        if (!rotationLocksOk) this.ValidateMsg = "Rotation Lock Error. Please check";

        return motionLocksOk && rotationLocksOk;
    }

    bool CheckTransform()
    {
        if (this.transform.localPosition != Vector3.zero)
        {
            ValidateMsg = "Position must be (0, 0, 0)";
            return false;
        }
        else if (this.transform.localRotation != Quaternion.identity)
        {
            ValidateMsg = "Rotation must be (0, 0, 0)";
            return false;
        }
        return true;
    }
}
