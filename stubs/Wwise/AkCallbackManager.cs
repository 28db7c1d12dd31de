// Stands in for the Wwise Unity integration's AkCallbackManager: only the event callback signature.
public static class AkCallbackManager
{
    public delegate void EventCallback(object in_cookie, AkCallbackType in_type, AkCallbackInfo in_info);
}
