// Stand-in for UNET's UnityEngine.Networking attributes (Command, ClientRpc, Client, Server, SyncVar, NetworkSettings); they only mark members (engine networking stand-in, not the engine's code).
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { public int channel; }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { public int channel; }
    [AttributeUsage(AttributeTargets.Method)] public class ClientAttribute : Attribute { }
}
