// Stand-in for Enviro's weather effect entry: the particle prefab of a preset.
using UnityEngine;

[System.Serializable]
public class EnviroWeatherEffects
{
    public GameObject prefab;
}
