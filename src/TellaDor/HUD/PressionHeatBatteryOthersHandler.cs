using TellaDor.Services;
using UnityEngine.UI;
using VehicleDatabase;

namespace TellaDor.HUD
{
    /// <summary>
    /// The oil temperature and pressure needles and the oil and battery level lamps of a panel: a
    /// level lights that many lamps of its row (6 all, 0 none) and its logo while above 0; the
    /// needles turn to the value on their scale and rest at its minimum.
    /// </summary>
    public class PressionHeatBatteryOthersHandler
    {
        private readonly HDES_TP_PressionHeatBatteryOthers _descriptor;
        private readonly NeedleHandler _needleHandler;

        public PressionHeatBatteryOthersHandler(HDES_TP_PressionHeatBatteryOthers descriptor, ICoroutineService coroutineService, UserVehicleHelper userVehicleHelper, NeedleHandler needleHandler)
        {
            _descriptor = descriptor;
            _needleHandler = needleHandler;
        }

        public void SetInitialValues()
        {
            SetHeatNeedle(_descriptor.HeatNeedle.MinValue);
            SetBarNeedle(_descriptor.BarNeedle.MinValue);
        }

        public void SetHeatNeedle(float value) => SetNeedle(_descriptor.HeatNeedle, value);

        public void SetBarNeedle(float value) => SetNeedle(_descriptor.BarNeedle, value);

        public void OnOilLevel(int level) => SetLevel(_descriptor.OilOKLevel, _descriptor.OilOkLogo, level);

        public void OnBatteryLevel(int level) => SetLevel(_descriptor.BatteryOkLevel, _descriptor.BatteryOkLogo, level);

        private void SetNeedle(AbstractHComponentDescriptor.Needle needle, float value)
        {
            _needleHandler.SetRotation(needle.Pivot, _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, () => value)));
        }

        private static void SetLevel(Image[] lamps, Image logo, int level)
        {
            if (lamps != null)
                for (int i = 0; i < lamps.Length; i++)
                    if (lamps[i] != null) lamps[i].enabled = i < level;
            if (logo != null) logo.enabled = level > 0;
        }
    }
}
