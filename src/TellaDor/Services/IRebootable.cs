/*
 * Implemented by objects that reboot over several steps, returned as a coroutine enumerator.
 */
using System.Collections;

namespace TellaDor.Services
{
    public interface IRebootable
    {
        IEnumerator Reboot();
    }
}
