/// <summary>
/// Declares integer enumerations whose explicit values fix the number behind each name, so casting
/// to and from int gives exactly these values. Some are plain sequences; others use power-of-two
/// members that can be combined as bit flags, plus aggregate members that are the OR of several of
/// them.
/// </summary>
public enum Ak3DSpatializationMode
{
    AK_SpatializationMode_None = 0,
    AK_SpatializationMode_PositionOnly = 1,
    AK_SpatializationMode_PositionAndOrientation = 2,
}

public enum AkActionOnEventType
{
    AkActionOnEventType_Stop = 0,
    AkActionOnEventType_Pause = 1,
    AkActionOnEventType_Resume = 2,
    AkActionOnEventType_Break = 3,
    AkActionOnEventType_ReleaseEnvelope = 4,
}

public enum AkAudioAPI
{
    AkAPI_Wasapi = 1,
    AkAPI_XAudio2 = 2,
    AkAPI_DirectSound = 4,
    /// <summary>
    /// AkAPI_Default is 1 | 2 | 4, so it sets all three API bits at once, and masking it with any
    /// single flag above gives a non-zero result.
    /// </summary>
    AkAPI_Default = 7,
}

public enum AkAudioDeviceState
{
    AkDeviceState_Active = 1,
    AkDeviceState_Disabled = 2,
    AkDeviceState_NotPresent = 4,
    AkDeviceState_Unplugged = 8,
    /// <summary>
    /// AkDeviceState_All is 1 | 2 | 4 | 8 and covers each of the four states above.
    /// </summary>
    AkDeviceState_All = 15,
}

public enum AkBankContent
{
    AkBankContent_StructureOnly = 0,
    AkBankContent_All = 1,
}

public enum AkBusHierarchyFlags
{
    AkBusHierarchy_Primary = 1,
    AkBusHierarchy_Secondary = 2,
    AkBusHierarchy_IsMaster = 128,
}

public enum AkChannelConfigType
{
    AK_ChannelConfigType_Anonymous = 0,
    AK_ChannelConfigType_Standard = 1,
    AK_ChannelConfigType_Ambisonic = 2,
}

public enum AkChannelOrdering
{
    ChannelOrdering_Standard = 0,
    ChannelOrdering_RunTime = 1,
}

public enum AkConnectionType
{
    ConnectionType_Direct = 0,
    ConnectionType_GameDefSend = 1,
    ConnectionType_UserDefSend = 2,
}

public enum AkCurveInterpolation
{
    AkCurveInterpolation_Log3 = 0,
    AkCurveInterpolation_Sine = 1,
    AkCurveInterpolation_Log1 = 2,
    AkCurveInterpolation_InvSCurve = 3,
    AkCurveInterpolation_Linear = 4,
    AkCurveInterpolation_SCurve = 5,
    AkCurveInterpolation_Exp1 = 6,
    AkCurveInterpolation_SineRecip = 7,
    AkCurveInterpolation_Exp3 = 8,
    /// <summary>
    /// LastFadeCurve shares the value 8 with Exp3, so both names stand for one value, and Constant
    /// lies beyond it.
    /// </summary>
    AkCurveInterpolation_LastFadeCurve = 8,
    AkCurveInterpolation_Constant = 9,
}

public enum AkDiffractionFlags
{
    DiffractionFlags_UseBuiltInParam = 1,
    DiffractionFlags_UseObstruction = 2,
    DiffractionFlags_CalcEmitterVirtualPosition = 8,
    /// <summary>
    /// DefaultDiffractionFlags is 1 | 2 | 8, which combines the three flags above; the bit 4 is not
    /// part of it.
    /// </summary>
    DefaultDiffractionFlags = 11,
}

public enum AkDynamicSequenceType
{
    DynamicSequenceType_SampleAccurate = 0,
    DynamicSequenceType_NormalTransition = 1,
}

public enum AkGlobalCallbackLocation
{
    AkGlobalCallbackLocation_Register = 1,
    AkGlobalCallbackLocation_Begin = 2,
    AkGlobalCallbackLocation_PreProcessMessageQueueForRender = 4,
    AkGlobalCallbackLocation_PostMessagesProcessed = 8,
    AkGlobalCallbackLocation_BeginRender = 16,
    AkGlobalCallbackLocation_EndRender = 32,
    AkGlobalCallbackLocation_End = 64,
    AkGlobalCallbackLocation_Term = 128,
    AkGlobalCallbackLocation_Monitor = 256,
    /// <summary>
    /// Num is 9, the number of flag members above, and not a bit of its own. Used as a mask it
    /// would overlap Register (1) and PostMessagesProcessed (8).
    /// </summary>
    AkGlobalCallbackLocation_Num = 9,
}

public enum AkGroupType
{
    AkGroupType_Switch = 0,
    AkGroupType_State = 1,
}
