using System;

namespace TellaDor.Services
{
    /// <summary>
    /// Keeps traces of the run, one line each.
    /// </summary>
    public interface IPersistentService : IService, IDisposable
    {
        void WriteTrace(IPersistent data);
    }
}
