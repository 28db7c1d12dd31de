// Stand-in for the vehicle physics package's EnergyProvider (an engine feeding hydraulic outputs): each update
// hands the outputs, by priority, what they demand up to the maximum energy while the engine works.
using System.Collections.Generic;
using System.Linq;

namespace VehiclePhysics
{
    public class EnergyProvider
    {
        public class Output
        {
            public float maximum;
            public float demanded;
            public float delivered;
        }

        private readonly Engine engine;
        private readonly List<(int priority, Output output)> outputs = new List<(int, Output)>();

        public float maxEnergy;
        public float sensorTorque;
        public float sensorRpm;
        public float sensorEngineEnergy;
        public float sensorEnergyLimit;
        public float sensorDemandedEnergy;
        public float sensorDeliveredEnergy;

        public EnergyProvider(Engine engine)
        {
            this.engine = engine;
        }

        public void RegisterOutput(int priority, Output output) => outputs.Add((priority, output));

        public void DoUpdate()
        {
            sensorRpm = engine.sensorRpm;
            sensorEnergyLimit = engine.sensorWorking ? maxEnergy : 0f;
            float left = sensorEnergyLimit;
            sensorDemandedEnergy = 0f;
            foreach (var (_, output) in outputs.OrderBy(o => o.priority))
            {
                float demanded = output.maximum > 0f ? UnityEngine.Mathf.Min(output.demanded, output.maximum) : output.demanded;
                output.delivered = UnityEngine.Mathf.Min(demanded, left);
                left -= output.delivered;
                sensorDemandedEnergy += output.demanded;
            }
            sensorDeliveredEnergy = sensorEnergyLimit - left;
            sensorEngineEnergy = sensorDeliveredEnergy;
        }
    }
}
