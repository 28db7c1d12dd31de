/// <summary>
/// The connection to the motion platform under the seat, with no platform behind it (a device):
/// it keeps whether the platform's pitch is inverted.
/// </summary>
public class MotionPlatformConnection : BaseForcefeedbackHardwareConnection
{
}
