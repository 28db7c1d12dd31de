// Stand-in for Enviro's weather zone.
using UnityEngine;

public class EnviroZone : MonoBehaviour
{
}
