/*
 * Provides a tuning panel for the scene's Terrains and the CTS terrain shader. DoStart captures
 * every Terrain and seeds the two sliders from the first one. The sliders edit only local copies,
 * and "Reload Terrains" pushes both values onto every captured terrain. The current CTS profile
 * name is shown each repaint, and "Change Profile" hands the shader to a CTSProfileSwitcher when
 * both were found.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class TerrainWindow : BaseWindow
    {
        private Vector2 scroll = new Vector2(250, 362);
        private Vector2 size = new Vector2(250, 200);
        
        /// <summary>
        /// A snapshot taken in LoadValues, so terrains created later are not in it and SetValues
        /// does not update them.
        /// </summary>
        private Terrain[] vTerrains;

        /// <summary>
        /// These defaults remain only when no terrain was found; otherwise the first terrain's
        /// values replace them.
        /// </summary>
        private float fHeightmapPixelError = 1;
        private float fBasemapDistance = 50;
        private CTSProfileSwitcher profileSwitcher;
        private CTS.CompleteTerrainShader cts;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            LoadValues();
        }

        private void LoadValues()
        {
            profileSwitcher = FindObjectOfType<CTSProfileSwitcher>();
            cts = FindObjectOfType<CTS.CompleteTerrainShader>();
            vTerrains = FindObjectsOfType<Terrain>();

            // When no terrains exist the array is empty, so the loop copies nothing and the
            // defaults above stay.
            if (ObjectUtil.IsNotNull(vTerrains))
            {
                if (vTerrains.Length != 0)
                {
                    fHeightmapPixelError = vTerrains[0].heightmapPixelError;
                    fBasemapDistance = vTerrains[0].basemapDistance;
                }
            }
            else Debug.LogError("[LoadValues] vTerrains is null");
        }

        private void SetValues()
        {
            if (ObjectUtil.IsNotNull(vTerrains))
            {
                foreach (var terrain in vTerrains)
                {
                    terrain.heightmapPixelError = fHeightmapPixelError;
                    terrain.basemapDistance = fBasemapDistance;
                }
            }
            else Debug.LogError("[SetValues] vTerrains is null");
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            GUILayout.BeginHorizontal();
            {
                GUILayout.BeginVertical();
                {
                    GUILayout.Label("HeightmapPixelError: " + fHeightmapPixelError);
                    // Dragging a slider changes only the field; terrains see the new value only
                    // when the button below is pressed.
                    fHeightmapPixelError = GUILayout.HorizontalSlider(fHeightmapPixelError, 0, 200);
                    GUILayout.Label("BasemapDistance: " + fBasemapDistance);
                    fBasemapDistance = GUILayout.HorizontalSlider(fBasemapDistance, 0, 2000);
                }
                GUILayout.EndVertical();
            }
            GUILayout.EndHorizontal();
            
            if (GUILayout.Button("Reload Terrains")) SetValues();

            // The null-conditional covers a missing profile; cts itself is checked first.
            GUILayout.Label($"Current CTS profile: {(cts != null ? cts.Profile?.name : null)}");
            
            // The button comes first in the condition, so it is drawn even when either object is
            // missing; a click then does nothing.
            if (GUILayout.Button("Change Profile") && profileSwitcher != null && cts != null)
                profileSwitcher.Switch(cts);
            
            GUILayout.EndScrollView();
        }
    }
}
