/*
 * Flashes an emergency effect on a traffic vehicle's chassis by switching a shader float between 8
 * and 0 every _blinkingTime seconds. It does this through a material property block, so the shared
 * material itself is not edited. It only starts when the object has a vehicle graphics descriptor,
 * whose chassis renderer it uses.
 */
using System.Collections;
using UnityEngine;

public class EmergencyCarLightsController : MonoBehaviour
{
    #region Private Fields

    [SerializeField] private float _blinkingTime = 0.4f;
    private bool _enabled = false;
    private Renderer _carRenderer;

    private JALTALORTrafficVehicleGraphicsDescriptor _simpleCar;
    private MaterialPropertyBlock _block;

    #endregion

    public void OnEnable()
    {
        _simpleCar = GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
        if (_simpleCar != null)
        {
            _carRenderer = _simpleCar.ChasisRenderer;
            _block = new MaterialPropertyBlock();
            StartCoroutine(EmergencyLights());
        }
    }

    public void OnDestroy()
    {
        if (_block != null)
            _block.Clear();
        _block = null;
        StopAllCoroutines();
    }

    IEnumerator EmergencyLights()
    {
        while (true)
        {
            _enabled = !_enabled;
            if (_carRenderer != null)
            {
                // Reading the existing block first keeps any other per-renderer properties already
                // set on this renderer.
                _carRenderer.GetPropertyBlock(_block);
                _block.SetFloat("_Emergency", _enabled ? 8f : 0f);
                _carRenderer.SetPropertyBlock(_block);
            }
            yield return new WaitForSeconds(_blinkingTime);
        }
    }
}
