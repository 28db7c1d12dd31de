using UnityEngine;

/// <summary>
/// The logic of a traffic light: it runs the green, yellow, red cycle of its network light,
/// shows the lit lamp on its graphic light and can be driven from another station instead.
/// </summary>
public class LogicTrafficLight : MonoBehaviour
{
    public int _id;
    public TSTrafficLight tsTrafficLight;
    public GameObject greenLight;
    public GameObject barrier;

    [SerializeField] private float _greenTime = 20f;
    [SerializeField] private float _yellowTime = 3f;
    // Red lasts the other street's green and yellow: the junction's two streets take turns.
    [SerializeField] private float _redTime = 23f;

    /// <summary>
    /// Seconds left in the light that is on.
    /// </summary>
    public float currentTime;

    private GraphicTrafficLight _graphic;
    [SerializeField] private TSTrafficLight.LightType _light = TSTrafficLight.LightType.Green;

    /// <summary>
    /// The light starts with the light it is set to (green, or red on a cross street), for that
    /// light's whole time.
    /// </summary>
    private void Awake()
    {
        currentTime = TimeOf(_light);
    }

    public void InitializeTrafficLight(GraphicTrafficLight graphic)
    {
        _graphic = graphic;
        SetLight(_light, TimeOf(_light));
    }

    private float TimeOf(TSTrafficLight.LightType light) =>
        light == TSTrafficLight.LightType.Red ? _redTime : light == TSTrafficLight.LightType.Yellow ? _yellowTime : _greenTime;

    /// <summary>
    /// The light that is on, as its number.
    /// </summary>
    public int LightOn()
    {
        return (int)_light;
    }

    /// <summary>
    /// Stops the light's own cycle: its state comes from another station.
    /// </summary>
    public void DisableTrafficLight()
    {
        enabled = false;
    }

    /// <summary>
    /// Shows the light, the time left and the barrier angle received from another station.
    /// </summary>
    public void SetTrafficLightOn(TSTrafficLight.LightType lightOn, int timer, int rotX)
    {
        SetLight(lightOn, timer);
        if (barrier != null)
        {
            var angles = barrier.transform.localRotation.eulerAngles;
            barrier.transform.localRotation = Quaternion.Euler(rotX, angles.y, angles.z);
        }
    }

    private void Update()
    {
        currentTime -= Time.deltaTime;
        if (currentTime > 0f) return;
        switch (_light)
        {
            case TSTrafficLight.LightType.Green: SetLight(TSTrafficLight.LightType.Yellow, _yellowTime); break;
            case TSTrafficLight.LightType.Yellow: SetLight(TSTrafficLight.LightType.Red, _redTime); break;
            default: SetLight(TSTrafficLight.LightType.Green, _greenTime); break;
        }
    }

    private void SetLight(TSTrafficLight.LightType light, float time)
    {
        _light = light;
        currentTime = time;
        if (tsTrafficLight != null) tsTrafficLight.SetState(light);
        if (greenLight != null) greenLight.SetActive(light == TSTrafficLight.LightType.Green);
        if (_graphic == null || _graphic._Halo == null) return;
        for (int i = 0; i < _graphic._Halo.transform.childCount; i++)
            _graphic._Halo.transform.GetChild(i).gameObject.SetActive(i == (int)light);
    }
}
