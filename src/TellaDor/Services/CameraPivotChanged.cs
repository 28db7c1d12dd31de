/*
 * Declares the callback raised when a logic camera's pivot changes.
 */
using TellaDor.Services.AWSCamera;

namespace TellaDor.Services
{
    public delegate void CameraPivotChanged(ILogicCamera camera, Pivot pivot, PIVOT_TYPE pivotType);
}
