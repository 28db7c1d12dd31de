/// <summary>
/// Per-product logic camera settings that replace the vehicle's and the installer's ones when set.
/// </summary>
public class LogicCamerasConfigurableSetting : ConfigurableSetting
{
    public LogicCameraSetting SimulationCameraSetting;
    public LogicCameraSetting SimulationExternalCameraSetting;
    public LogicCameraSetting VRCameraSetting;
    public LogicCameraSetting PassengerCameraSetting;
    public LogicCameraSetting PICameraSetting;
    public LogicCameraSetting POCameraSetting;
    public LogicCameraSetting PIReplayDrivingCameraSetting;
    public LogicCameraSetting POReplayDrivingCameraSetting;
}
