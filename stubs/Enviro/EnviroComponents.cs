// Stand-in for Enviro's scene components holder.
using UnityEngine;

[System.Serializable]
public class EnviroComponents
{
    public WindZone windZone;
}
