/*
 * Base for descriptors that pair a dynamic object's prefab name with the name of its Training
 * Manager placeholder. Subclasses supply both names. The shared constants give them those names: a
 * placeholder name is the object's name with TM_SUFFIX appended, so "Cone" becomes "Cone_TM".
 */
using UnityEngine;

namespace Tellador.DynamicObject.Descriptors
{
    /// <summary>
    /// A dynamic object of the scene: the prefab it is made from and the placeholder that stands for
    /// it in the Training Manager.
    /// </summary>
    public abstract class BaseDynamicObjectDescriptor : MonoBehaviour
    {
        /// <summary>
        /// Appended to an object name to form its placeholder name; changing it changes every _TM
        /// constant built from it.
        /// </summary>
        protected const string TM_SUFFIX = "_TM";

        protected const string CONEAGX_NAME = "Cone";
        protected const string CONEAGX_NAME_TM = CONEAGX_NAME + TM_SUFFIX;
        protected const string POSTAGX_NAME = "Post";
        protected const string POSTAGX_NAME_TM = POSTAGX_NAME + TM_SUFFIX;
        protected const string PALLETAGX_NAME = "Pallet";
        protected const string PALLETAGX_NAME_TM = PALLETAGX_NAME + TM_SUFFIX;
        protected const string PALLET_REEL_NAME = "Pallet Of Reel";
        protected const string PALLET_REEL_NAME_TM = PALLET_REEL_NAME + TM_SUFFIX;
        protected const string PALLET_TUBES_NAME = "Pallet Of Tubes";
        protected const string PALLET_TUBES_NAME_TM = PALLET_TUBES_NAME + TM_SUFFIX;
        /// <summary>
        /// The tall pallet and the merged-box pallets have plain and wrapped names but no _TM
        /// constant. Each wrapped name is the plain name followed by " Wrapped", for example
        /// "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped".
        /// </summary>
        protected const string PALLET_TALL_NAME = "Pallet Of Packages Tall (Merged) (Heavy Weight)";
        protected const string PALLET_TALL_WRAPPED_NAME = PALLET_TALL_NAME + " Wrapped";
        protected const string PALLET_HEAVY_MERGEDBOXES_NAME = "Pallet Of Packages (Merged) (Heavy Weight)";
        protected const string PALLET_HEAVY_MERGEDBOXES_WRAPPED_NAME = PALLET_HEAVY_MERGEDBOXES_NAME + " Wrapped";
        protected const string PALLET_NORMAL_MERGEDBOXES_NAME = "Pallet Of Packages (Merged) (Normal Weight)";
        protected const string PALLET_NORMAL_MERGEDBOXES_WRAPPED_NAME = PALLET_NORMAL_MERGEDBOXES_NAME + " Wrapped";
        /// <summary>
        /// The water-bottle and bottle pallets exist only as wrapped names, and the suffix comes
        /// after Wrapped, as in "Pallet Of Bottles Wrapped_TM".
        /// </summary>
        protected const string PALLET_WATER_BOTTLES_WRAPPED_NAME = "Pallet Of Water Bottles Wrapped";
        protected const string PALLET_WATER_BOTTLES_WRAPPED_NAME_TM = PALLET_WATER_BOTTLES_WRAPPED_NAME + TM_SUFFIX;
        protected const string PALLET_BOTTLES_WRAPPED_NAME = "Pallet Of Bottles Wrapped";
        protected const string PALLET_BOTTLES_WRAPPED_NAME_TM = PALLET_BOTTLES_WRAPPED_NAME + TM_SUFFIX;
        protected const string PALLET_BOX_BOTTLES_NAME = "Pallet Of Box Bottles";
        protected const string PALLET_BOX_BOTTLES_NAME_TM = PALLET_BOX_BOTTLES_NAME + TM_SUFFIX;
        protected const string PALLET_NORMAL_BARRELS_NAME = "Pallet Of Barrels (Normal Weight)";
        protected const string PALLET_NORMAL_BARRELS_NAME_TM = PALLET_NORMAL_BARRELS_NAME + TM_SUFFIX;
        protected const string PALLET_HEAVY_BARRELS_NAME = "Pallet Of Barrels (Heavy Weight)";
        protected const string PALLET_HEAVY_BARRELS_NAME_TM = PALLET_HEAVY_BARRELS_NAME + TM_SUFFIX;
        protected const string PALLET_SPLIT_8BOXES_NAME = "Pallet Of 8 Packages";
        protected const string PALLET_SPLIT_8BOXES_NAME_TM = PALLET_SPLIT_8BOXES_NAME + TM_SUFFIX;

        /// <summary>
        /// Name of the prefab the object is built from.
        /// </summary>
        public abstract string PrefabName { get; }
        /// <summary>
        /// Name of the object that stands for this one in the Training Manager; the constants above
        /// build it as the prefab name plus TM_SUFFIX.
        /// </summary>
        public abstract string TMPlaceholderName { get; }
    }
}
