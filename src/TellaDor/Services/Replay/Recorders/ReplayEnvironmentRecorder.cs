/*
 * Records the environment service's current configuration on the replay services object. It writes
 * whenever a snapshot differs from the last one written, and it writes nothing while there is no
 * configuration.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the environment (daytime, weather, intensity, wind and the modifier events) on the
    /// replay services object, whenever it changes.
    /// </summary>
    public class ReplayEnvironmentRecorder : ReplayBaseRecorder
    {
        [Inject] private IEnvironmentService environmentService;

        public override RecorderID ID => RecorderID.ENVIRONMENT_RECORDER;

        private ReplayEnvironmentData data;

        /// <summary>
        /// Added only to the object that holds ReplayServicesDescriptor, so the scene gets one
        /// environment recorder.
        /// </summary>
        public override bool ShouldAddRecorder()
        {
            return GetComponent<ReplayServicesDescriptor>() != null;
        }

        protected override void Init()
        {
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            // With no configuration yet, nothing is recorded.
            if (environmentService.EnvironmentConfig == null) return false;
            // Uses data == null rather than FirstFrame, so the first record happens on the first
            // tick that has a configuration, even if that comes later than the first frame.
            return data == null || !data.Equals(new ReplayEnvironmentData(environmentService.EnvironmentConfig));
        }

        protected override void DoRecord()
        {
            // Keeps the written snapshot as the baseline for the next comparison.
            data = new ReplayEnvironmentData(environmentService.EnvironmentConfig);
            data.Write(Writer);
        }
    }
}
