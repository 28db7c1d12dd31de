namespace TellaDor.Vehicles
{
    /// <summary>
    /// The older form of a user vehicle's behaviour: a plain object made on the vehicle's model,
    /// created once it is assembled and updated with the frames.
    /// </summary>
    public interface IUserVehicleBehaviourDeprecated
    {
        void Create();
        void OnUpdate();
        void OnFixedUpdate();
    }
}
