using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Adds the replayed object to the replay's graphic vehicles, in the order they were
    /// recorded (the user's vehicle first).
    /// </summary>
    public class ReplayGraphicVehiclePlayer : ReplayBasePlayer<ReplayEmptyData>
    {
        [Inject] private ReplaySceneService replayService;

        public override void FinishInitialization()
        {
            var vehicles = replayService.GraphicVehicles ?? new List<GameObject>();
            vehicles.Add(gameObject);
            replayService.GraphicVehicles = vehicles;
        }

        protected override void DoDestroy()
        {
        }
    }
}
