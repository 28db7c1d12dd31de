/*
 * A pivot descriptor whose validation always passes, skipping the joint and transform checks.
 */
using UnityEngine;

public class NoJointPivotDescriptor : CameraPivotDescritor  {

    public override bool ValidateDescriptor()
    {
        return true;    
    }	
}
