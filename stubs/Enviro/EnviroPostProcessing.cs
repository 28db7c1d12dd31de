// Stand-in for Enviro's camera post-processing component (inert).
using UnityEngine;

public class EnviroPostProcessing : MonoBehaviour
{
}
