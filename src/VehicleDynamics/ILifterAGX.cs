/*
 * Links commands to contact reporting through the Notify methods. Collision, ground and pallet
 * detection report into the lifter through those methods, and the lifter exposes the results as
 * events.
 */
using agxCollide;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// An AGX fork lifter: normalized commands in, joint values, load and ground contact out, and
    /// the events of its fork's contacts and pallets.
    /// </summary>
    public interface ILifterAGX
    {
        float NormalizedLifterSpeedCmd { get; set; }
        float NormalizedTiltSpeedCmd { get; set; }
        float NormalizedSideSpeedCmd { get; set; }
        float NormalizedShiftSpeedCmd { get; set; }
        float NormalizedOpenForkSpeedCmd { get; set; }
        float HydraulicEffectiveness { get; set; }
        float NormalizedLiftSpeed { get; }
        float LiftValue { get; }
        float SideShiftValue { get; }
        float TiltValue { get; }
        float ForwardShiftValue { get; }
        float MassLoaded { get; }
        bool IsTouchingGround { get; }
        /// <summary>
        /// Each event has a matching Notify method below. C# lets only the implementing class raise
        /// its events, so outside detection code calls those methods instead.
        /// </summary>
        event ForkCollision OnForkCollision;
        event ForkTouchingGround OnForkTouchingGround;
        event ForkUp OnForkIsNotTouchingGround;
        event OnPalletLoad OnPalletLoad;
        event OnPalletUnload OnPalletUnload;
        void SetForkSeparation(int index);
        void SetMassEnable(bool enable);
        void SetMassSteps(int steps);
        /// <summary>
        /// Passes on the raw AGX GeometryContact and a Tags array along with the colliding
        /// GameObject.
        /// </summary>
        void NotifyCollision(GameObject collisionSource, GeometryContact geometryContact, Tags[] tags);
        void NotifyTouchingGround(GameObject collisionSource);
        void NotifyIsNotTouchingGround();
        void NotifyIsPalletLoaded(GameObject loadedPallet);
        void NotifyIsPalletUnloaded(GameObject unloadedPallet);
    }
}
