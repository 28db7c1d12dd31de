using System;
using System.Collections.Generic;
using UnityEngine;

public class LightSetController : MonoBehaviour
{
    [SerializeField]
    private LightController[] lightControllers;

    public void TurnOn()
    {
        foreach (var lc in lightControllers)
        {
            lc.TurnOn();
        }
    }

    public void TurnOff()
    {
        foreach (var lc in lightControllers)
        {
            lc.TurnOff();
        }
    }

    private void Reset()
    {
        var gatheredLightControllers = new List<LightController>();
        var lights = GetComponentsInChildren<Light>();
        foreach (var l in lights)
        {
            gatheredLightControllers.Add(new LightController(l));
        }
        lightControllers = gatheredLightControllers.ToArray();
    }

    [Serializable]
    public class LightController
    {
        [SerializeField]
        private Light light;

        public LightController(Light light)
        {
            this.light = light;
        }

        public void TurnOn()
        {
            light.enabled = true;
        }

        public void TurnOff()
        {
            light.enabled = false;
        }
    }
}
