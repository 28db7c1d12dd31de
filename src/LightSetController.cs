/*
 * Switches a group of lights on or off together by setting each Light's enabled flag through a
 * serialized array of LightController wrappers. Reset fills the array in the editor and it is
 * saved with the component, so at run time TurnOn and TurnOff only walk that saved array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightSetController : MonoBehaviour
{
    [SerializeField]
    private LightController[] lightControllers;

    public void TurnOn()
    {
        foreach (var lightController in lightControllers)
        {
            lightController.TurnOn();
        }
    }

    public void TurnOff()
    {
        foreach (var lightController in lightControllers)
        {
            lightController.TurnOff();
        }
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it replaces the array
    /// with one wrapper per Light on this object and its active children.
    /// </summary>
    private void Reset()
    {
        var gatheredLightControllers = new List<LightController>();
        var lights = GetComponentsInChildren<Light>();
        foreach (var light in lights)
        {
            gatheredLightControllers.Add(new LightController(light));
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
