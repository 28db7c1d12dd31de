// Stand-in for AGXUnity.NativeHandler, the native physics library's licence holder: the licence is never
// valid and no licence unlocks it (physics package stand-in).
namespace AGXUnity
{
    public class NativeHandler
    {
        public static NativeHandler Instance { get; } = new NativeHandler();

        public bool HasValidLicense => false;

        public bool VerifyAndUnlock(string license) => false;
    }
}
