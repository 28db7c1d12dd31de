/*
 * Creates the Ralleria chart in Awake and assigns it to the sibling performance display in Start,
 * once the display has been cached.
 */
using UnityEngine;
using VehiclePhysics;

[RequireComponent(typeof(VPPerformanceDisplay))]
public class RalleriaDisplay : MonoBehaviour
{
    private VPPerformanceDisplay display;
    private RalleriaDiagnosticsChart ralleriaDiagnostics;

    private void Awake()
    {
        ralleriaDiagnostics = new RalleriaDiagnosticsChart();
        display = GetComponent<VPPerformanceDisplay>();
    }

    private void Start()
    {
        display.customChart = ralleriaDiagnostics;
    }
}
