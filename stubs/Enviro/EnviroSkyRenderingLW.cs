// Stand-in for Enviro Lite's camera sky rendering: keeps its fog setting (inert renderer).
using UnityEngine;

public class EnviroSkyRenderingLW : MonoBehaviour
{
    public bool simpleFog;
}
