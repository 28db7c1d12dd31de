/*
 * Contract for creating an instance of T from a type given as text.
 */
namespace TellaDor.Factories
{
    public interface IPOFactory
    {
        T Instantiate<T>(string type);
    }
}
