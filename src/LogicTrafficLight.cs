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
    [SerializeField] private float _redTime = 20f;

    /// <summary>
    /// Seconds left in the light that is on.
    /// </summary>
    public float currentTime;

    private GraphicTrafficLight _graphic;
    private TSTrafficLight.LightType _light = TSTrafficLight.LightType.Green;

    /// <summary>
    /// The light starts green, for its whole green time.
    /// </summary>
    private void Awake()
    {
        currentTime = _greenTime;
    }

    public void InitializeTrafficLight(GraphicTrafficLight graphic)
    {
        _graphic = graphic;
        SetLight(_light, _greenTime);
    }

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
