using UnityEngine;
using Zenject;

/// <summary>
/// An implementation that relies on service injection
/// It prevents object from rotating on the z axis.
/// On Serivce ready we keep track of the forward's angle relative to the jib.
/// If at runtime this angle drops we rotate the object up or down to keep this angle difference the same.
/// This works for any object orientation on the x axis.
/// </summary>
public class ZRotationBlocker:MonoBehaviour {

    private bool init;
    private Transform cabinTransform;
    private float forwardAngleDiff;

    [Inject]
    void Inject(VehicleDynamics.IVehicleService vehicleService) {
        // The cabin transform is only available once the service reports ready, so setup waits for
        // this event.
        vehicleService.OnServiceReady += OnServiceReady;
    }

    void OnServiceReady(TellaDor.Services.IService service) {
        var vehicleService = (service as VehicleDynamics.IVehicleService);
        cabinTransform = vehicleService.MainVehicle.GetComponentInVehicle<VPPIntegration>().cameraTarget.transform; 
        // Captured once: the signed angle from the cabin's forward to this object's forward around
        // the cabin's right axis, e.g. 12 degrees.
        forwardAngleDiff = Vector3.SignedAngle(cabinTransform.forward,transform.forward, cabinTransform.right);
        init = true;
    }

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        // cabinTransform is null until the service is ready, so nothing may run before then.
        if(init) {
            // Reapplies the stored angle each frame, so pitch follows the cabin; setting forward
            // also drops any roll.
            transform.forward = Quaternion.AngleAxis(forwardAngleDiff, cabinTransform.right) * cabinTransform.forward;
        }
    }
}
