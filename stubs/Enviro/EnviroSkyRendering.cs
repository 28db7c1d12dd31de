// Stand-in for Enviro HD's camera sky rendering: keeps its rendering settings (inert renderer).
using UnityEngine;

public class EnviroSkyRendering : MonoBehaviour
{
    public class RenderingSettings
    {
        public bool useVolumeClouds = true;
        public bool useVolumeLighting = true;
        public bool useDistanceBlur = true;
        public bool useFog = true;
    }

    public bool useGlobalRenderingSettings = true;
    public RenderingSettings customRenderingSettings = new RenderingSettings();
}
