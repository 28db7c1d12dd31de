// Stands in for the Wwise Unity integration's AkCallbackInfo (the data handed to an event callback).
public class AkCallbackInfo
{
    public UnityEngine.GameObject gameObj;
}
