// Stand-in for UnityEngine's LayerMask (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // The stand-in's layer table: the engine's built-in layers and the layers the project names.
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            s_Names[8] = "P_Ground";
            s_Names[9] = "P_GroundTerrain";
            s_Names[10] = "P_SandTerrain";
            s_Names[11] = "P_Obstacle";
            s_Names[12] = "P_Traffic";
            s_Names[13] = "P_UserVehicle";
            s_Names[14] = "DynamicWaterPlaneCollider";
        }

        int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>
        /// Layer names come only from the table filled in the static constructor, so these lookups
        /// never change at run time; Unity instead reads the names from the project's Tags and
        /// Layers settings.
        /// </summary>
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
