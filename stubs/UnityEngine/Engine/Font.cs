// Stand-in for UnityEngine.Font and the TextAnchor enum (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
