/*
 * Declares component descriptors that give each cone, post and pallet variant a prefab name and a
 * placeholder name through two overridden string properties. The pallet variants derive from an
 * abstract pallet base that adds a cargo-moved notification mode. The cone and post derive
 * straight from the generic dynamic-object descriptor, so they have no such setting. Each
 * descriptor type is marked so that a GameObject can hold at most one of it.
 */
using AGXUnity;
using UnityEngine;

namespace TellaDor.Cargo
{
    /// <summary>
    /// Abstract, so it is never attached on its own; only the pallet subclasses below carry the
    /// notification mode.
    /// </summary>
    [DisallowMultipleComponent]
    public abstract class BasePalletDescriptor : Tellador.DynamicObject.Descriptors.BaseDynamicObjectDescriptor
    {
        /// <summary>
        /// Public field, so Unity serializes it and it can be set per instance; it picks the
        /// CargoMovedNotificationMode for this pallet.
        /// </summary>
        public CargoMovedNotificationMode CargoNotificationMode;
    }

    /// <summary>
    /// Derives from the generic dynamic-object descriptor rather than the pallet base, so a cone
    /// has no CargoNotificationMode.
    /// </summary>
    [DisallowMultipleComponent]
    public class ConeDescriptor : Tellador.DynamicObject.Descriptors.BaseDynamicObjectDescriptor
    {
        public override string PrefabName => CONEAGX_NAME;

        public override string TMPlaceholderName => CONEAGX_NAME_TM;
    }

    /// <summary>
    /// Like the cone, a post bypasses the pallet base and has no notification mode.
    /// </summary>
    [DisallowMultipleComponent]
    public class PostDescriptor : Tellador.DynamicObject.Descriptors.BaseDynamicObjectDescriptor 
    {
        public override string PrefabName => POSTAGX_NAME;

        public override string TMPlaceholderName => POSTAGX_NAME_TM;
    }

    /// <summary>
    /// Empty pallet; both of its names come from the PALLETAGX constants.
    /// </summary>
    [DisallowMultipleComponent]
    public class PalletEmptyDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLETAGX_NAME;

        public override string TMPlaceholderName => PALLETAGX_NAME_TM;
    }

    [DisallowMultipleComponent]
    public class PalletReelDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_REEL_NAME;

        public override string TMPlaceholderName => PALLET_REEL_NAME_TM;
    }

    [DisallowMultipleComponent]
    public class PalletTubesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_TUBES_NAME;

        public override string TMPlaceholderName => PALLET_TUBES_NAME_TM;
    }

    /// <summary>
    /// The placeholder here is a literal string, and the wrapped variant below uses the same one,
    /// so the two share a placeholder name while keeping distinct prefab constants.
    /// </summary>
    [DisallowMultipleComponent]
    public class PalletTallPackagesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_TALL_NAME;

        public override string TMPlaceholderName => "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped_TM";
    }

    [DisallowMultipleComponent]
    public class PalletTallPackagesWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_TALL_WRAPPED_NAME;

        public override string TMPlaceholderName => "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped_TM";
    }

    /// <summary>
    /// Heavy merged-box pallet; its placeholder literal is the same as the wrapped heavy variant's,
    /// as with the tall pair.
    /// </summary>
    [DisallowMultipleComponent]
    public class PalletPackagesMergedHeavyDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_HEAVY_MERGEDBOXES_NAME;

        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Heavy Weight)_TM";
    }
    
    [DisallowMultipleComponent]
    public class PalletPackagesMergedHeavyWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_HEAVY_MERGEDBOXES_WRAPPED_NAME;

        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Heavy Weight)_TM";
    }

    /// <summary>
    /// The normal-weight pair follows the same pattern: distinct prefab constants and one shared
    /// placeholder literal.
    /// </summary>
    [DisallowMultipleComponent]
    public class PalletPackagesMergedNormalDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_NORMAL_MERGEDBOXES_NAME;

        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Normal Weight)_TM";
    }
    
    [DisallowMultipleComponent]
    public class PalletPackagesMergedNormalWrappedDescriptor : BasePalletDescriptor
    {
        /// <summary>
        /// Returns the normal wrapped prefab constant, matching the normal-weight placeholder
        /// name below.
        /// </summary>
        public override string PrefabName => PALLET_NORMAL_MERGEDBOXES_WRAPPED_NAME;

        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Normal Weight)_TM";
    }

    /// <summary>
    /// From this variant onward, each descriptor has its own placeholder constant instead of a
    /// shared literal.
    /// </summary>
    [DisallowMultipleComponent]
    public class PalletWaterBottlesWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_WATER_BOTTLES_WRAPPED_NAME;

        public override string TMPlaceholderName => PALLET_WATER_BOTTLES_WRAPPED_NAME_TM;
    }

    [DisallowMultipleComponent]
    public class PalletBottlesWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_BOTTLES_WRAPPED_NAME;

        public override string TMPlaceholderName => PALLET_BOTTLES_WRAPPED_NAME_TM;
    }

    [DisallowMultipleComponent]
    public class PalletBoxBottlesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_BOX_BOTTLES_NAME;

        public override string TMPlaceholderName => PALLET_BOX_BOTTLES_NAME_TM;
    }

    /// <summary>
    /// Normal and heavy barrel pallets use separate prefab constants and separate placeholder
    /// constants.
    /// </summary>
    [DisallowMultipleComponent]
    public class PalletBarrelsNormalDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_NORMAL_BARRELS_NAME;

        public override string TMPlaceholderName => PALLET_NORMAL_BARRELS_NAME_TM;
    }

    [DisallowMultipleComponent]
    public class PalletBarrelsHeavyDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_HEAVY_BARRELS_NAME;

        public override string TMPlaceholderName => PALLET_HEAVY_BARRELS_NAME_TM;
    }

    /// <summary>
    /// Pallet of eight split boxes; its prefab and placeholder both come from the SPLIT_8BOXES
    /// constants.
    /// </summary>
    [DisallowMultipleComponent]
    public class Pallet8PackagesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_SPLIT_8BOXES_NAME;

        public override string TMPlaceholderName => PALLET_SPLIT_8BOXES_NAME_TM;
    }
}
