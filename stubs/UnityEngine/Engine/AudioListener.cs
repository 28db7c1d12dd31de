// Stand-in for UnityEngine.AudioListener: the listener's volume and pause flag are kept (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
