using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// The replay played in the scene and the objects it spawned.
    /// </summary>
    public interface ISceneReplayService : IService
    {
        List<GameObject> GraphicVehicles { get; }
    }
}
