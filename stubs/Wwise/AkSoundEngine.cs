// Stands in for the Wwise sound engine (AkSoundEngine): plays no sound, keeps what is loaded, posted, stopped and set so it can be read back, and writes each posted event, switch change and RTPC change to the log (the sound device's output).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AkSoundEngine
{
    public const uint AK_DEFAULT_POOL_ID = 0xFFFFFFFF;

    /// <summary>One posted event: its name, its game object (null for none) and its playing id.</summary>
    public class Posting
    {
        public string EventName;
        public GameObject GameObject;
        public uint PlayingId;
    }

    public static readonly List<string> LoadedBanks = new List<string>();
    public static readonly List<Posting> Posted = new List<Posting>();
    public static readonly List<uint> Stopped = new List<uint>();
    public static readonly Dictionary<string, string> States = new Dictionary<string, string>();
    public static readonly Dictionary<(GameObject, string), string> Switches = new Dictionary<(GameObject, string), string>();
    public static readonly Dictionary<(GameObject, string), float> RtpcValues = new Dictionary<(GameObject, string), float>();
    public static readonly Dictionary<GameObject, AkAuxSendArray> AuxSends = new Dictionary<GameObject, AkAuxSendArray>();
    public static bool Suspended { get; private set; }
    private static uint lastPlayingId;

    /// <summary>Back to a fresh sound engine (the host's start).</summary>
    public static void Reset()
    {
        LoadedBanks.Clear(); Posted.Clear(); Stopped.Clear(); States.Clear();
        Switches.Clear(); RtpcValues.Clear(); AuxSends.Clear();
        Suspended = false;
        lastPlayingId = 0;
    }

    /// <summary>Names of the events posted on a game object, oldest first.</summary>
    public static List<string> EventsOn(GameObject go) => Posted.Where(p => p.GameObject == go).Select(p => p.EventName).ToList();

    /// <summary>The RTPC value set on the game object, or globally for null; NaN when never set.</summary>
    public static float Rtpc(string name, GameObject go = null) => RtpcValues.TryGetValue((go, name), out var v) ? v : float.NaN;

    public static AKRESULT LoadBank(string in_pszString, uint in_memPoolId, out uint out_bankID)
    {
        out_bankID = 0;
        if (string.IsNullOrEmpty(in_pszString)) return AKRESULT.AK_InvalidParameter;
        if (!LoadedBanks.Contains(in_pszString)) LoadedBanks.Add(in_pszString);
        out_bankID = (uint)LoadedBanks.IndexOf(in_pszString) + 1;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT UnloadBank(string in_pszString)
    {
        return LoadedBanks.Remove(in_pszString) ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
    }

    /// <summary>Posts an event; with no bank loaded nothing can play and the playing id is 0.</summary>
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        if (LoadedBanks.Count == 0) return 0;
        var posting = new Posting { EventName = in_pszEventName, GameObject = in_gameObjectID, PlayingId = ++lastPlayingId };
        Posted.Add(posting);
        Debug.Log("[Wwise] Event " + in_pszEventName + " on " + Name(in_gameObjectID));
        return posting.PlayingId;
    }

    /// <summary>The event has no length here: its end-of-event callback runs on the next frame.</summary>
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID, uint in_uFlags, AkCallbackManager.EventCallback in_pfnCallback, object in_pCookie)
    {
        uint id = PostEvent(in_pszEventName, in_gameObjectID);
        if (id != 0 && in_pfnCallback != null && (in_uFlags & (uint)AkCallbackType.AK_EndOfEvent) != 0)
            EngineHost.NextFrame(() => in_pfnCallback(in_pCookie, AkCallbackType.AK_EndOfEvent, new AkCallbackInfo { gameObj = in_gameObjectID }));
        return id;
    }

    public static void StopPlayingID(uint in_playingID) => Stopped.Add(in_playingID);

    /// <summary>Stops every playing event.</summary>
    public static void StopAll()
    {
        foreach (var p in Posted) if (!Stopped.Contains(p.PlayingId)) Stopped.Add(p.PlayingId);
    }

    public static AKRESULT SetState(string in_pszStateGroup, string in_pszState)
    {
        States[in_pszStateGroup] = in_pszState;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetSwitch(string in_pszSwitchGroup, string in_pszSwitchState, GameObject in_gameObjectID)
    {
        if (!Switches.TryGetValue((in_gameObjectID, in_pszSwitchGroup), out var old) || old != in_pszSwitchState)
            Debug.Log("[Wwise] Switch " + in_pszSwitchGroup + " = " + in_pszSwitchState + " on " + Name(in_gameObjectID));
        Switches[(in_gameObjectID, in_pszSwitchGroup)] = in_pszSwitchState;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetRTPCValue(string in_pszRtpcName, float in_value) => SetRTPCValue(in_pszRtpcName, in_value, null);

    public static AKRESULT SetRTPCValue(string in_pszRtpcName, float in_value, GameObject in_gameObjectID)
    {
        if (!RtpcValues.TryGetValue((in_gameObjectID, in_pszRtpcName), out var old) || old != in_value)
            Debug.Log("[Wwise] RTPC " + in_pszRtpcName + " = " + in_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " on " + Name(in_gameObjectID));
        RtpcValues[(in_gameObjectID, in_pszRtpcName)] = in_value;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetGameObjectAuxSendValues(GameObject in_gameObjectID, AkAuxSendArray in_aAuxSendValues, uint in_uNumSendValues)
    {
        AuxSends[in_gameObjectID] = in_aAuxSendValues;
        return AKRESULT.AK_Success;
    }

    private static string Name(GameObject go) => go == null ? "(global)" : go.name;

    public static AKRESULT Suspend()
    {
        Suspended = true;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT WakeupFromSuspend()
    {
        Suspended = false;
        return AKRESULT.AK_Success;
    }
}
