/*
 * A pivot descriptor whose validation always succeeds without checking the joint or the transform.
 */
using UnityEngine;

public class PICameraPivotDescritor : CameraPivotDescritor {

    public override bool ValidateDescriptor()
    {
        return true;    
    }
}
