// Stand-in for the D-Box motion platform SDK's vehicle configuration record (stand-in, not the vendor's code).
public struct RACECONFIG
{
    public float ActorPosition_X;
    public float ActorPosition_Y;
    public float ActorPosition_Z;
    public int EngineIdleRpm;
    public float EngineMaxPower;
    public int EngineMaxRpm;
    public float EngineMaxTorque;
    public int EngineRedRpm;
    public float SuspensionMaxTravel_BackLeft;
    public float SuspensionMaxTravel_BackRight;
    public float SuspensionMaxTravel_FrontLeft;
    public float SuspensionMaxTravel_FrontRight;
    public string VehicleTypeName;
}
