/*
 * Wraps a dump body's DumperControl for a vehicle. The factory builds it only when the vehicle
 * base has a DumperControl. Each SetDumpInput rescales the extend and contract rates by engine rpm
 * and passes the input only while the engine works. The floating, fixed and direction flags are
 * only stored here.
 */
using UnityEngine;
using VehiclePhysics.Specialized;
using Vars = VehiclePhysics.VPDataIndex.Variable;
using VehiclePhysics;

namespace VehicleDynamics {
    public class Dumper : IDumper {

        private DumperControl dumperControl;
        private IEngine engine;

        private bool floatingDump;

        private float initialDumpContractRate;
        private float initialDumpExtendRate;

        /// <summary>
        /// Upper end of the rpm boost: rates can reach 1.4 times their cached base.
        /// </summary>
        private const float MaxRpmPowerBoostModifier = 1.4f;

        public static Dumper CreateIfDumper(Vehicle vehicle) {
            DumperControl dumpControl = vehicle.VehicleBase.GetComponent<DumperControl>();
            if (dumpControl != null) {
                IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                return new Dumper(dumpControl, engine);
            }
            
            return null;
        }

        private Dumper(DumperControl dumperControl, IEngine engine) {
            this.engine = engine;
            this.dumperControl = dumperControl;

            // Base rates are cached once so each rescale multiplies from them and never compounds
            // across calls.
            initialDumpExtendRate = dumperControl.extendRate;
            initialDumpContractRate = dumperControl.contractRate;
        }

        public void SetDumpInput(float input) {
            // MathUtils.Scale receives the rpm, the idle and max rpm, and the range 1 to
            // MaxRpmPowerBoostModifier; the result multiplies both cached base rates.
            float rpmPowerModifier = MathUtils.Scale(engine.Rpm(), engine.IdleRpm, engine.MaxRpm, 1f, MaxRpmPowerBoostModifier);
            dumperControl.contractRate = initialDumpContractRate * rpmPowerModifier;
            dumperControl.extendRate = initialDumpExtendRate * rpmPowerModifier;

            // With the engine not working the input is forced to 0, so the dump body gets no
            // command.
            dumperControl.input = engine.IsWorking() ? input : 0;
        }

        public Quaternion DumpLocalRotation {
            get { return dumperControl.dumpBodyJoint.transform.localRotation; }
        }

        public float DumpPosition {
            get { return dumperControl.position; }
        }

        public bool FloatingDump {
            get {
                return floatingDump;
            } set {
                floatingDump = value;
            }
        }

        public bool FixedDump { get; set; }

        public bool IsDumpGoingUp { get; set; }

        public bool IsDumpGoingDown { get; set; }
    }
}
