// Stand-in for agx.DynamicsSystem of the native physics library: keeps what is set (engine stand-in).
namespace agx
{
    public class DynamicsSystem
    {
        private bool contactWarmstarting;

        public void setEnableContactWarmstarting(bool enable) { contactWarmstarting = enable; }
    }
}
