// Stands in for the Wwise Unity integration's AkCallbackType (flags of the callbacks asked for when posting an event).
public enum AkCallbackType
{
    AK_EndOfEvent = 0x0001
}
