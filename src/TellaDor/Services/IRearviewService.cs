using System;
using TellaDor.Dynadvert.Services;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service of the rear-view mirrors: the mirrors register with it, and it adjusts them
    /// from the input each frame.
    /// </summary>
    public interface IRearviewService : ISceneService, ITickable, IDisposable
    {
        RearviewConfiguration GetConfigurations();
        void AddRearview(RearviewDescriptor rearviewDescriptor);
    }
}
