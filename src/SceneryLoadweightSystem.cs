/*
 * Lights one of three lamps on an unload zone from its fill ratio each time the zone reports a
 * cargo change. All lamps start off in Start.
 */
using UnityEngine;

public class SceneryLoadweightSystem : MonoBehaviour
{
    public GameObject GreenLight;
    public GameObject YellowLight;
    public GameObject RedLight;


    UnloadZoneContainer unloadZone;


    void Start()
    {
        unloadZone = GetComponent<UnloadZoneContainer>();   

        unloadZone.OnCargoVariationInZone += OnCargoVariation;


        GreenLight.SetActive(false);
        YellowLight.SetActive(false);
        RedLight.SetActive(false);
    }


    /// <summary>
    /// The thresholds are: 0.2 or less all off, up to 0.7 green, below 1 yellow, and 1 or more red,
    /// so a ratio of 0.5 lights only green. The event arguments are unused; only the zone's current
    /// ratio is read.
    /// </summary>
    void OnCargoVariation(float addedCargo, UnloadZone Zone)
    {
        if (unloadZone.GetCargoRatio <= 0.2f)
        {
            GreenLight.SetActive(false);
            YellowLight.SetActive(false);
            RedLight.SetActive(false);

        }
        else if (unloadZone.GetCargoRatio <= 0.7f)
        {
            GreenLight.SetActive(true);
            YellowLight.SetActive(false);
            RedLight.SetActive(false);
        }
        else if (unloadZone.GetCargoRatio < 1.0f)
        {
            GreenLight.SetActive(false);
            YellowLight.SetActive(true);

            RedLight.SetActive(false);
        }
        else
        {
            GreenLight.SetActive(false);
            YellowLight.SetActive(false);
            RedLight.SetActive(true);
        }
    }
}
