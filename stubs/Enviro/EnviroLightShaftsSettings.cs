// Stand-in for Enviro's light shafts settings.
[System.Serializable]
public class EnviroLightShaftsSettings
{
    public float intensity;
}
