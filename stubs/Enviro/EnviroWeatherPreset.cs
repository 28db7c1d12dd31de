// Stand-in for Enviro's weather preset asset: the values the sky reads for a weather.
using System.Collections.Generic;
using UnityEngine;

public class EnviroWeatherPreset : ScriptableObject
{
    public string Name;
    public float fogDensity;
    public float WindStrenght;
    public bool isLightningStorm;
    public List<EnviroWeatherEffects> effectSystems = new List<EnviroWeatherEffects>();
}
