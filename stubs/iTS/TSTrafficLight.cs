// Stand-in for the iTS traffic system's TSTrafficLight: only its light colours (traffic package stand-in, not the package's code).
using UnityEngine;

public class TSTrafficLight : MonoBehaviour
{
    public enum LightType
    {
        Red,
        Yellow,
        Green
    }
}
