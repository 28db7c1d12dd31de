// Stand-in for AGXUnity.DefaultAndUserValueFloat (physics package stand-in).
namespace AGXUnity
{
    public class DefaultAndUserValueFloat
    {
        public float Value { get; set; }
        public float UserValue { get; set; }
    }
}
