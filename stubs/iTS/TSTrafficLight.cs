// Stand-in for the iTS traffic system's TSTrafficLight: its light colours and the state it is set to, logged when it changes (traffic package stand-in, not the package's code).
using UnityEngine;

public class TSTrafficLight : MonoBehaviour
{
    public enum LightType
    {
        Red,
        Yellow,
        Green
    }

    public LightType lightState = LightType.Green;

    public void Initialize()
    {
    }

    public void SetState(LightType state)
    {
        if (state != lightState) Debug.Log($"[Traffic light] {Time.time:0.00} s {name} {state}");
        lightState = state;
    }
}
