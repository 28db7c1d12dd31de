// Stand-in for the iTS traffic system's TSTrafficLightCheck: the component the lane manager requires beside it (traffic package stand-in).
using UnityEngine;

public class TSTrafficLightCheck : MonoBehaviour
{
}
