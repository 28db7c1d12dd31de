/*
 * Declares service brake, handbrake and retarder controls. Torques and front/rear values are
 * properties, and setters take raw input. The retarder level can be stepped up or down, and
 * blocking is keyed by a blocker object, with a forced unblock; VehicleBrakes is one
 * implementation.
 */
namespace VehicleDynamics
{
    public interface IVehicleBrakes
    {
        float NormalizedBrakeTorque { get; set; }
        float NormalizedHandBrakeTorque { get; set; }
        bool HandBrakeEngaged { get; set; }
        float FrontBrake { get; set; }
        float RearBrake { get; set; }
        void SetBrakesInput(float input);
        void SetHandbrakeInput(float input);
        void SetRetarderLevel(int level);
        void SetNextRetarderLevel();
        void SetPreviousRetarderLevel();
        int RetarderLevel();
        void Block(object blocker);
        void Unblock(object blocker);
        void ForceUnblock();
    }
}
