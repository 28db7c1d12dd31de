// Stand-in for AGXUnity.MassProperties: the body's mass as set (physics package stand-in).
namespace AGXUnity
{
    public class MassProperties
    {
        public DefaultAndUserValueFloat Mass { get; } = new DefaultAndUserValueFloat();
    }
}
