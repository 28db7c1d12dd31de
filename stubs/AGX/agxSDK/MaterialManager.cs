// Stand-in for agxSDK.MaterialManager of the native physics library: one contact material per pair of materials (engine stand-in).
using System.Collections.Generic;

namespace agxSDK
{
    public class MaterialManager
    {
        private readonly List<agx.ContactMaterial> contactMaterials = new List<agx.ContactMaterial>();

        public agx.ContactMaterial getOrCreateContactMaterial(agx.Material first, agx.Material second)
        {
            var found = contactMaterials.Find(c => (c.first == first && c.second == second) || (c.first == second && c.second == first));
            if (found == null) contactMaterials.Add(found = new agx.ContactMaterial(first, second));
            return found;
        }
    }
}
