/*
 * Basic vehicle-dynamics input extended with a breakdown input module.
 */
using Zenject;

namespace VehicleDynamics.Input
{
    public class CommonInput : VehicleDynamicsProBasicInput
    {
        public BreakdownInput breakdownInput;
    }
}
