/*
 * Shows a scrollable, read-only list of hardware and graphics capabilities taken from Unity's
 * SystemInfo. Spacers split the rows into blocks: memory, graphics device, threading and shader
 * level, feature support, texture support, and depth buffer direction. Every value is read again
 * on each repaint and formatted as "name: value".
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class SystemInfoWindow : BaseWindow
    {
        private Vector2 size = new Vector2(400, 200);
        /// <summary>
        /// Shared by every row: {0} is the label and {1} the SystemInfo value, so a memory row
        /// reads like "System Memory Size: 16384".
        /// </summary>
        private string format = "{0}: {1}";

        protected override Vector2 WindowSize()
        {
            return size;
        }

        /// <summary>
        /// Holds the scroll offset between repaints so the view does not jump back to the top.
        /// </summary>
        private Vector2 position = Vector2.zero;
        protected override void PrintWindow()
        {
            position = GUILayout.BeginScrollView(position);

            // SystemInfo reports both memory sizes in megabytes.
            GUILayout.Label(string.Format(format, "System Memory Size", SystemInfo.systemMemorySize));
            GUILayout.Label(string.Format(format, "Graphics Memory Size", SystemInfo.graphicsMemorySize));

            GUILayout.Space(10.0f);

            GUILayout.Label(string.Format(format, "Graphics Device Name", SystemInfo.graphicsDeviceName));
            // Enum-valued properties such as graphicsDeviceType and copyTextureSupport are printed
            // by name through string.Format.
            GUILayout.Label(string.Format(format, "Graphics Device Type", SystemInfo.graphicsDeviceType));
            GUILayout.Label(string.Format(format, "Graphics Device Version", SystemInfo.graphicsDeviceVersion));

            GUILayout.Space(10.0f);

            GUILayout.Label(string.Format(format, "Graphics Multi Thread", SystemInfo.graphicsMultiThreaded));
            GUILayout.Label(string.Format(format, "Graphics Shader Level", SystemInfo.graphicsShaderLevel));

            GUILayout.Space(10.0f);

            GUILayout.Label(string.Format(format, "Support Texture Copy", SystemInfo.copyTextureSupport));
            GUILayout.Label(string.Format(format, "Support Render Target", SystemInfo.supportedRenderTargetCount));
            GUILayout.Label(string.Format(format, "Support Compute Shaders", SystemInfo.supportsComputeShaders));
            GUILayout.Label(string.Format(format, "Support Image Effects", SystemInfo.supportsImageEffects));
            GUILayout.Label(string.Format(format, "Support GPU Instancing", SystemInfo.supportsInstancing));
            GUILayout.Label(string.Format(format, "Support Shadows", SystemInfo.supportsShadows));

            GUILayout.Space(10.0f);

            GUILayout.Label(string.Format(format, "Support 2D Array Textures", SystemInfo.supports2DArrayTextures));
            GUILayout.Label(string.Format(format, "Support 3D Textures", SystemInfo.supports3DTextures));
            GUILayout.Label(string.Format(format, "Support 3D Render Textres", SystemInfo.supports3DRenderTextures));
            GUILayout.Label(string.Format(format, "Support CubeMap Array", SystemInfo.supportsCubemapArrayTextures));

            GUILayout.Space(10.0f);

            // True when the platform's depth buffer is reversed, with 1 at the near plane and 0 at
            // the far plane.
            GUILayout.Label(string.Format(format, "Support Reserved ZBuffer", SystemInfo.usesReversedZBuffer));

            GUILayout.EndScrollView();
        }
    }
}
