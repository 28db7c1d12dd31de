/*
 * Measures longitudinal slope and grade each physics step from the front and rear wheel contact
 * points, and reports roll and pitch from the transform with running maxima. Injection subscribes
 * to vehicle readiness, which then hooks the spawn events; Slope and Grade read 0 during a
 * respawn, before SetVehiclePhysics runs, or when no usable wheel exists.
 */
using UnityEngine;
using Zenject;
using EdyCommonTools;
using VehiclePhysics;

namespace VehicleDynamics
{
public class InclinometerController : MonoBehaviour, IInclinometer, IComponent, IVehiclePhysicsReliant {
	private IVehicleService _vehicleService;
	private bool _initialized = false;
	private VehicleBase _vehicleBase;
	private int _wheelIndexFront;
	private int _wheelIndexRear;
    private bool _isRespawnVehicle;

    public float Slope { get; private set; }
    public float Grade { get; private set; }
    public float MaxRolling { get; private set; }
    public float MaxPitching { get; private set; }
    public bool IsInclinometerEnabled { get; private set; }

    [Inject]
    private void Inject(IVehicleService vehicleService){
        _vehicleService = vehicleService;
        _vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady() {
        _vehicleService.OnStartSpawn += OnStartSpawn;
        _vehicleService.OnCompletedSpawn += OnCompletedSpawn;
    }

    private void OnStartSpawn(){
        _isRespawnVehicle = true;
    }

    private void OnCompletedSpawn(){
        _isRespawnVehicle = false;
    }
    
    public void SetVehiclePhysics(VehicleBase vehiclebase)
    {
		_vehicleBase = vehiclebase;
		_wheelIndexFront = GetWheelIndex(0);
		_wheelIndexRear = GetWheelIndex(_vehicleBase.GetAxleCount() - 1);
		_initialized = true;
    }

    public void ApplyParsedSettings(bool parsedSettingsInclinometer)
    {
        IsInclinometerEnabled = parsedSettingsInclinometer;
    }

	/// <summary>
	/// Tries the wheel at the default position on the axle, then the right one; -1 means neither
	/// slot holds wheel state.
	/// </summary>
	private int GetWheelIndex(int axle)
	{
		int i = _vehicleBase.GetWheelIndex(axle, VehicleBase.WheelPos.Default);
		if (i < 0)
			return -1;

		if (_vehicleBase.wheelState[i] != null)
			return i;

		i = _vehicleBase.GetWheelIndex(axle, VehicleBase.WheelPos.Right);
		return (i >= 0 && _vehicleBase.wheelState[i] != null) ? i : -1;
	}

	private void FixedUpdate()
	{
		if (!_initialized || _vehicleBase.wheelState == null || _vehicleBase.wheelState.Length == 0 || _isRespawnVehicle || _wheelIndexFront < 0 || _wheelIndexRear < 0){
            Slope = 0f;
            Grade = 0f;
            return;
        }
        Vector3 front = _vehicleBase.wheelState[_wheelIndexFront].hit.point;
        Vector3 rear = _vehicleBase.wheelState[_wheelIndexRear].hit.point;
        // Projecting both points onto the plane through the vehicle with its right axis as normal
        // drops the sideways offset, so only the fore-aft profile counts.
        front = MathUtility.ClosestPointOnPlane(_vehicleBase.cachedTransform.position, _vehicleBase.cachedTransform.right, front);
        rear = MathUtility.ClosestPointOnPlane(_vehicleBase.cachedTransform.position, _vehicleBase.cachedTransform.right, rear);
        // Front higher than rear gives a positive angle; on level ground the vector is at 90
        // degrees to up, so Slope is 0.
        Slope = 90f - Vector3.Angle(front - rear, Vector3.up);
        // Percent grade: a 10 degree slope gives tan 0.176 times 100, about 17.6; 45 degrees would
        // give 100 and is clamped to 60.
        Grade = Mathf.Clamp(Mathf.Tan(Slope * Mathf.Deg2Rad) * 100f, -60f, 60f);
	}	

    public float Rolling {
        get{    
            // Euler z lies in 0 to 360; values above 180 are shifted, so 350 becomes -10 and the
            // getter returns 10. Every read can also raise MaxRolling.
            float bank = transform.rotation.eulerAngles.z;
            if(bank > 180){
                bank -= 360;
            }
            float absBank = bank;
            if(absBank < 0) absBank *= -1;
            if(absBank > MaxRolling) MaxRolling = absBank;
            if(MaxRolling > 180) MaxRolling = 180;
            return bank * -1;
        }
    }

    public float Pitching {
        get{
            // Same mapping as Rolling, applied to the x angle; each read can raise MaxPitching.
            float pitching = transform.rotation.eulerAngles.x;
            if(pitching > 180){
                pitching -= 360;
            }
            float absPitching = pitching;
            if(absPitching < 0) absPitching *= -1;
            if(absPitching > MaxPitching) MaxPitching = absPitching;
            if(MaxPitching > 180) MaxPitching = 180;
            return pitching * -1;
        }
    }
}
}
