// Stand-in for Enviro HD's additional camera component: whether the camera gets weather effects.
using UnityEngine;

public class EnviroAdditionalCamera : MonoBehaviour
{
    public bool addWeatherEffects = true;
}
