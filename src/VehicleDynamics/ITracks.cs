/*
 * Declares two tracks with per-side inputs and values and a motion check. Blocking is keyed by a
 * blocker object and speed rates are keyed by an identity object.
 */
namespace VehicleDynamics
{
    public interface ITracks
    {
        float LeftTrack { get; }
        float RightTrack { get; }
        bool IsBlocked { get; }
        void SetLeftTrackInput(float input);
        void SetRightTrackInput(float input);
        bool AreTracksMoving();
        void SetBlocked(object blocker, bool isBlocked);
        void SetSpeedRate(object identity, float rate);
    }
}
