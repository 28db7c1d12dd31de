/*
 * Debug window that counts, by name, the materials used by the scene's renderers. The count is
 * taken when the window starts and again on each press of its button, and listed alphabetically.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The materials used by the scene's renderers, with how many renderers use each one.
    /// </summary>
    public class MaterialsWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(300, 300);
        private List<KeyValuePair<string, int>> materials = new List<KeyValuePair<string, int>>();

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            FindMaterials();
        }

        /// <summary>
        /// Null material slots are dropped and Distinct runs per renderer, so a renderer using one
        /// material in two slots counts once. Grouping is by name, so different materials sharing a
        /// name merge. Example: renderer A uses M twice plus N, renderer B uses M: the list reads
        /// M: 2, N: 1.
        /// </summary>
        private void FindMaterials()
        {
            // A snapshot: renderers spawned later are counted on the next "Find Materials".
            materials = FindObjectsOfType<Renderer>()
                .SelectMany(r => r.sharedMaterials.Where(m => m != null).Distinct())
                .GroupBy(m => m.name)
                .Select(g => new KeyValuePair<string, int>(g.Key, g.Count()))
                .OrderBy(p => p.Key)
                .ToList();
        }

        protected override void PrintWindow()
        {
            if (GUILayout.Button("Find Materials"))
                FindMaterials();

            // Shows the number of distinct names, not of renderers.
            GUILayout.Label("Materials: " + materials.Count);
            scroll = GUILayout.BeginScrollView(scroll);
            foreach (var material in materials)
                GUILayout.Label(string.Format("{0}: {1}", material.Key, material.Value));
            GUILayout.EndScrollView();
        }
    }
}
