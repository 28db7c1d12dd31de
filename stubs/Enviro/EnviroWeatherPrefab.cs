// Stand-in for Enviro's weather prefab: the particle systems built for one preset.
using System.Collections.Generic;
using UnityEngine;

public class EnviroWeatherPrefab : MonoBehaviour
{
    public EnviroWeatherPreset weatherPreset;
    public List<ParticleSystem> effectSystems = new List<ParticleSystem>();
}
