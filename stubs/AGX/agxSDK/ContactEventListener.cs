// Stand-in for agxSDK.ContactEventListener of the native physics library: the contact callbacks, the event mask
// and the geometry filter (engine stand-in).
namespace agxSDK
{
    public class ContactEventListener
    {
        public enum KeepContactPolicy { KEEP_CONTACT, REMOVE_CONTACT, REMOVE_CONTACT_IMMEDIATELY }

        public enum ActivationMask { IMPACT = 1, CONTACT = 2, SEPARATION = 4, POST = 8, ALL = 15, DEFAULT = 7 }

        private int mask = (int)ActivationMask.DEFAULT;
        private ExecuteFilter filter;

        public void setMask(int mask) { this.mask = mask; }

        public void setMask(ActivationMask mask) { this.mask = (int)mask; }

        public void setFilter(ExecuteFilter filter) { this.filter = filter; }

        public virtual KeepContactPolicy impact(double time, agxCollide.GeometryContact geometryContact) => KeepContactPolicy.KEEP_CONTACT;

        public virtual KeepContactPolicy contact(double time, agxCollide.GeometryContact geometryContact) => KeepContactPolicy.KEEP_CONTACT;

        public virtual void separation(double time, agxCollide.GeometryPair geometryPair) { }

        internal bool Wants(ActivationMask kind, agxCollide.Geometry first, agxCollide.Geometry second) =>
            (mask & (int)kind) != 0 && (filter == null || filter.Match(first, second));
    }
}
