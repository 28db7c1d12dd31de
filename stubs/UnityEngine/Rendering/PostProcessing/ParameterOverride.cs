// Stand-in for UnityEngine.Rendering.PostProcessing.ParameterOverride and its float/bool/int kinds: a value with its override flag (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class ParameterOverride
    {
        public bool overrideState;
    }

    [System.Serializable]
    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;
        public ParameterOverride() { }
        public ParameterOverride(T value) : this(value, false) { }
        public ParameterOverride(T value, bool overrideState) { this.value = value; this.overrideState = overrideState; }
        public void Override(T x) { overrideState = true; value = x; }
        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    [System.Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [System.Serializable] public sealed class IntParameter : ParameterOverride<int> { }
    [System.Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
    [System.Serializable] public sealed class ColorParameter : ParameterOverride<Color> { }
}
