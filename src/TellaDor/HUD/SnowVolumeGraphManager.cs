/*
 * Plots snow volume telemetry as a single blue channel, without toggles or text fields.
 */
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;

namespace TellaDor.HUD
{
    class SnowVolumeGraphManager : TelemetryGraphManager
    {
        protected override void CreateChannels()
        {
            AddChannel(Color.blue, TelemetryId.SnowVolume);
        }
    }
}
