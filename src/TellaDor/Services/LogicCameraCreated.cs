/*
 * Argument-free callback type for the camera-created event.
 */
namespace TellaDor.Services
{
    public delegate void LogicCameraCreated();
}
