// Stand-in for agx.Runtime, the native physics library's runtime licence state: no licence is ever valid (engine stand-in).
namespace agx
{
    public class Runtime
    {
        private static readonly Runtime runtime = new Runtime();

        public static Runtime instance() => runtime;

        public bool isValid() => false;
    }
}
