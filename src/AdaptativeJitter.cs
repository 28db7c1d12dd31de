/*
 * Sets the temporal antialiasing jitter spread on this object's post-process layer from the main
 * vehicle's speed in km/h. Initialize must be called first. It waits until the vehicle service is
 * ready, then caches the vehicle dynamics and the layer and sets the initialized flag. Until that
 * flag is set, Update does nothing. After that, Update maps speed from the velocity range onto the
 * jitter range with MathUtils.Scale, and uses maxJitter for any speed above maxVelocity.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using VehicleDynamics;

public class AdaptativeJitter : MonoBehaviour
{
    public float minJitter = 0.2f;
    public float maxJitter = 0.9f;
    public float minVelocity = 0f;
    public float maxVelocity = 20f;

    private IVehicleService vehicleService;
    private IVehicle dynamics;
    private PostProcessLayer layer;
    private bool initialized = false;

    public void Initialize(IVehicleService vehicleService){
        this.vehicleService = vehicleService;

        // Passing null tells OnVehicleService that it was called directly, so it skips removing a
        // handler that was never added.
        if (vehicleService.IsServiceReady) OnVehicleService(null);
        else vehicleService.OnServiceReady += OnVehicleService;
    }

    private void OnVehicleService(IService service)
    {
        if (service != null)
            vehicleService.OnServiceReady -= OnVehicleService;

        dynamics = vehicleService.MainVehicle.Dynamics;
        layer = GetComponent<PostProcessLayer>();

        initialized = true;
    }

    private void Update()
    {
        if (!initialized) return;

        float velocity = dynamics.VehicleRigidbody.SpeedInKilometersPerHour();
        // Speeds above maxVelocity are not passed to Scale; the spread is pinned at maxJitter
        // instead, e.g. 35 km/h with the defaults gives 0.9.
        if (velocity > maxVelocity)
        {
            this.layer.temporalAntialiasing.jitterSpread = maxJitter;
        }
        else
        {
            this.layer.temporalAntialiasing.jitterSpread =
                MathUtils.Scale(velocity, minVelocity, maxVelocity, minJitter, maxJitter);
        }
    }
}
