/*
 * Declares one member, a parameterless Reset with no return value.
 */
namespace TellaDor
{
    public interface IInstructor
    {
        void Reset();
    }
}
