// Stand-in for AGXUnity.DefaultAndUserValueVector3 (physics package stand-in).
namespace AGXUnity
{
    public class DefaultAndUserValueVector3
    {
        public UnityEngine.Vector3 Value { get; set; }
    }
}
