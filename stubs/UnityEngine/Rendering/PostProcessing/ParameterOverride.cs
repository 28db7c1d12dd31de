// Stand-in for UnityEngine.Rendering.PostProcessing.ParameterOverride and its float/bool kinds: a value (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class ParameterOverride
    {
    }

    [System.Serializable]
    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;
        public ParameterOverride() { }
    }

    [System.Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [System.Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
}
