/*
 * Rolls this pivot about its local Z axis in proportion to the motorcycle lean input. Awake
 * disables the component. The injected vehicle service enables it when the vehicle is ready, and
 * at that point the lean controller is fetched, so Update does not run before the controller
 * exists.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class MotorbikeDriverCameraPivotBehaviour : MonoBehaviour {

    public float bodyMaxLean = 17;

    private IMotorcycleLean leanController;
    private IVehicleService vehicleService;

	void Awake(){
		this.enabled = false;	
	}

    [Inject]
    private void Resolve(IVehicleService vehicleService){
        this.vehicleService = vehicleService;
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        this.enabled = true;
        leanController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IMotorcycleLean>();
    }

    // Update is called once per frame
    void Update () {
        Vector3 angles = this.transform.localRotation.eulerAngles;
        float lean = leanController.LeanInput;
        // Only the Z angle is replaced; X and Y keep their current values. For example, a lean of
        // 0.5 with bodyMaxLean 17 gives z = -8.5 degrees.
        angles.z = -lean * bodyMaxLean;    
        this.transform.localRotation = Quaternion.Euler(angles);
	}
}
