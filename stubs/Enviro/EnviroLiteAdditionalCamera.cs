// Stand-in for Enviro Lite's additional camera component: whether the camera gets weather effects.
using UnityEngine;

public class EnviroLiteAdditionalCamera : MonoBehaviour
{
    public bool addWeatherEffects = true;
}
