namespace TellaDor.Services
{
    /// <summary>
    /// Kinds of entity that cross the road in front of the user's vehicle.
    /// </summary>
    public enum TCrossingEntityType
    {
        pedestrian,
        animal
    }
}
