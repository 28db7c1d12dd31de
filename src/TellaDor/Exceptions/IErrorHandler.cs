/*
 * Contract for raising an error identified by group, code and message.
 */
namespace TellaDor.Exceptions
{
    public interface IErrorHandler
    {
        void RaiseError(int errGroup, int errCode, string exceptionMessage);
    }
}
