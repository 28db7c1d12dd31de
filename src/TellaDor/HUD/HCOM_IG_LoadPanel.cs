/*
 * Shows cargo and unloading figures from the data bus on digit-based HUD panels. At initialization
 * the descriptor is stored, handlers are subscribed for every field whose panel is shown (or whose
 * Text element exists), and current bus values are then drawn once, so the panel is correct before
 * any change arrives. Each change notification calls a Draw method, which either writes text or
 * switches per-digit Text glyphs on or off through DrawPercent and DrawCargo. OnDestroy removes
 * the handlers using the same descriptor checks, so subscribing and unsubscribing stay symmetric.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_LoadPanel : AbstractHComponent
    {
        [Inject]
        protected IDataBusService databus;
        [Inject]
        protected VehicleDynamics.IVehicleService vehicleService;

        /// <summary>
        /// Set only in InitializeComponent, so it stays null if the component is destroyed before
        /// initialization; OnDestroy checks for that.
        /// </summary>
        HDES_IG_LoadPanel _descLoadPanel;

        /// <summary>
        /// Both subscribing and reading initial values read _descLoadPanel, so it must be assigned
        /// before either runs.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descLoadPanel = (HDES_IG_LoadPanel)descriptor;
            SubscribeToBus();
            SetInitialValues();
        }

        public override void ShowComponent(object screenData) { }

        void OnDestroy()
        {
            // Skips unsubscribing when InitializeComponent never ran, since every check in
            // UnsubscribeToBus reads the descriptor.
            if (_descLoadPanel != null)
                UnsubscribeToBus();
        }

        /// <summary>
        /// Returns the bus value for id, or defaultValue when TryRead finds nothing. The cast
        /// unboxes, so the stored value must be exactly of type T: a boxed int read as float throws
        /// InvalidCastException.
        /// </summary>
        T GetValue<T>(DataBusKey id, T defaultValue)
        {
            if (databus.TryRead(id, out DataBusObject dataBusObject))
                return (T)dataBusObject.Value;

            return defaultValue;
        }

        /// <summary>
        /// Draws each shown panel once from the current bus state. It wraps the value in a new
        /// DataBusObject so the same Draw handlers serve both initial and change-driven updates. A
        /// key missing from the bus draws as 0.
        /// </summary>
        void SetInitialValues()
        {
            if (_descLoadPanel.cargoPercentInGamePanel.show)
                DrawUserCargoPercent(new DataBusObject(DataBusKey.CargoFillRate, GetValue(DataBusKey.CargoFillRate, 0f)));
            if (_descLoadPanel.cargoInGamePanel.show)
                DrawUserCargo(new DataBusObject(DataBusKey.CargoInVehicle, GetValue(DataBusKey.CargoInVehicle, 0f)));
            if (_descLoadPanel.MaterialUnloadedOnCrusherInGamePanel.show)
                DrawMaterialUnloadedOnCrusher(new DataBusObject(DataBusKey.MaterialUnloadedOnCrusher, GetValue(DataBusKey.MaterialUnloadedOnCrusher, 0f)));
            if (_descLoadPanel.RocksUnloadedOnDumperInGamePanel.show)
                DrawRocksUnloadedOnDumper(new DataBusObject(DataBusKey.RocksUnloadedOnDumper, GetValue(DataBusKey.RocksUnloadedOnDumper, 0f)));
            if (_descLoadPanel.RocksUnloadedOnGroundInGamePanel.show)
                DrawRocksUnloadedOnGround(new DataBusObject(DataBusKey.RocksUnloadedOnGround, GetValue(DataBusKey.RocksUnloadedOnGround, 0f)));
            if (_descLoadPanel.SandUnloadedOnDumperInGamePanel.show)
                DrawSandUnloadedOnDumper(new DataBusObject(DataBusKey.SandUnloadedOnDumper, GetValue(DataBusKey.SandUnloadedOnDumper, 0f)));
            if (_descLoadPanel.SandUnloadedOnGroundInGamePanel.show)
                DrawSandUnloadedOnGround(new DataBusObject(DataBusKey.SandUnloadedOnGround, GetValue(DataBusKey.SandUnloadedOnGround, 0f)));

            // LoadCycles is read as an int, unlike the float fields above. WastedCargo and
            // TonsUnloaded get no initial value here and change only when the bus reports a
            // change.
            if (_descLoadPanel.LoadCycles != null)
            {
                _descLoadPanel.LoadCycles.text = GetValue(DataBusKey.LoadCycles, 0).ToString();
            }
        }

        /// <summary>
        /// The conditions must match UnsubscribeToBus exactly, so that every handler added here is
        /// removed there.
        /// </summary>
        void SubscribeToBus()
        {
            if (_descLoadPanel.cargoPercentInGamePanel.show)
                databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawUserCargoPercent);
            if (_descLoadPanel.cargoInGamePanel.show)
                databus.SubscribeOnChangeValue(DataBusKey.CargoInVehicle, DrawUserCargo);
            if (_descLoadPanel.MaterialUnloadedOnCrusherInGamePanel.show)
                databus.SubscribeOnChangeValue(DataBusKey.MaterialUnloadedOnCrusher, DrawMaterialUnloadedOnCrusher);
            if (_descLoadPanel.RocksUnloadedOnDumperInGamePanel.show)
                databus.SubscribeOnChangeValue(DataBusKey.RocksUnloadedOnDumper, DrawRocksUnloadedOnDumper);
            if (_descLoadPanel.RocksUnloadedOnGroundInGamePanel.show)
                databus.SubscribeOnChangeValue(DataBusKey.RocksUnloadedOnGround, DrawRocksUnloadedOnGround);
            if (_descLoadPanel.SandUnloadedOnDumperInGamePanel.show)
                databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumper);
            if (_descLoadPanel.SandUnloadedOnGroundInGamePanel.show)
                databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGround);

            // These three fields decide whether to listen by whether their Text element exists,
            // not by a show flag.
            if (_descLoadPanel.LoadCycles != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.LoadCycles, DrawLoadCycles);
            }

            if (_descLoadPanel.WastedCargo != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.WastedCargo, DrawWastedCargo);
            }

            if (_descLoadPanel.TonsUnloaded != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.UnloadedCargo, DrawUnloadedCargo);
            }
        }

        void UnsubscribeToBus()
        {
            if (_descLoadPanel.cargoPercentInGamePanel.show)
                databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawUserCargoPercent);
            if (_descLoadPanel.cargoInGamePanel.show)
                databus.UnsubscribeOnChangeValue(DataBusKey.CargoInVehicle, DrawUserCargo);
            if (_descLoadPanel.MaterialUnloadedOnCrusherInGamePanel.show)
                databus.UnsubscribeOnChangeValue(DataBusKey.MaterialUnloadedOnCrusher, DrawMaterialUnloadedOnCrusher);
            if (_descLoadPanel.RocksUnloadedOnDumperInGamePanel.show)
                databus.UnsubscribeOnChangeValue(DataBusKey.RocksUnloadedOnDumper, DrawRocksUnloadedOnDumper);
            if (_descLoadPanel.RocksUnloadedOnGroundInGamePanel.show)
                databus.UnsubscribeOnChangeValue(DataBusKey.RocksUnloadedOnGround, DrawRocksUnloadedOnGround);
            if (_descLoadPanel.SandUnloadedOnDumperInGamePanel.show)
                databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumper);
            if (_descLoadPanel.SandUnloadedOnGroundInGamePanel.show)
                databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGround);

            if (_descLoadPanel.LoadCycles != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.LoadCycles, DrawLoadCycles);
            }

            if (_descLoadPanel.WastedCargo != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.WastedCargo, DrawWastedCargo);
            }

            if (_descLoadPanel.TonsUnloaded != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.UnloadedCargo, DrawUnloadedCargo);
            }
        }

        /// <summary>
        /// Hides or shows a digit glyph by setting its alpha to 0 or 1 rather than deactivating it,
        /// so the element keeps its place in the layout.
        /// </summary>
        public void SetActive(UnityEngine.UI.Text number, bool set)
        {
            Color color = number.color;
            color.a = set ? 1 : 0;
            number.color = color;
        }

        /// <summary>
        /// Uses the value's own ToString, so whatever type is stored under LoadCycles is displayed.
        /// </summary>
        private void DrawLoadCycles(DataBusObject dataBusObject)
        {
            _descLoadPanel.LoadCycles.text = dataBusObject.Value.ToString();
        }

        private void DrawWastedCargo(DataBusObject dataBusObject)
        {
            // The value must be a boxed float. It is shown with one decimal in the current
            // culture, so 12.345 becomes "12.3".
            _descLoadPanel.WastedCargo.text = ((float)dataBusObject.Value).ToString("F1");
        }

        private void DrawUnloadedCargo(DataBusObject dataBusObject)
        {
            _descLoadPanel.TonsUnloaded.text = ((float)dataBusObject.Value).ToString("F1");
        }

        /// <summary>
        /// Renders a 0–1 fraction as a three-digit percentage. Each position has an array of Text
        /// glyphs, and glyph i is visible only when that position's digit equals i. The value is
        /// floored: 0.457 becomes 45 and is formatted "045", so units shows 5, tens shows 4, and
        /// all hundreds glyphs are hidden because 45 &lt; 100, which suppresses the leading zero.
        /// </summary>
        public void DrawPercent(DataBusObject dataBusObject, AbstractHComponentDescriptor.Percent numbers)
        {
            int amount = Mathf.FloorToInt((float)dataBusObject.Value * 100);

            int digit;
            // The "000" format pads to at least three characters, so the fixed Substring positions
            // below exist for any amount.
            string digits = amount.ToString("000");

            //Unit position
            for (int i = 0; i < numbers.NumbersUnit.Length; i++)
            {
                int.TryParse(digits.Substring(2, 1), out digit);
                SetActive(numbers.NumbersUnit[i], digit == i);
            }

            //Ten position
            for (int i = 0; i < numbers.NumbersTen.Length; i++)
            {
                int.TryParse(digits.Substring(1, 1), out digit);
                // Suppresses a leading zero: tens are drawn only from 10 upward, so 7 shows as a
                // single digit.
                if (amount >= 10)
                    SetActive(numbers.NumbersTen[i], digit == i);
                else
                    SetActive(numbers.NumbersTen[i], false);
            }

            //Hundred position
            for (int i = 0; i < numbers.NumbersHundred.Length; i++)
            {
                int.TryParse(digits.Substring(0, 1), out digit);
                if (amount >= 100)
                    SetActive(numbers.NumbersHundred[i], digit == i);
                else
                    SetActive(numbers.NumbersHundred[i], false);
            }
        }

        /// <summary>
        /// CargoFillRate is drawn as a fraction, so 1.0 appears as 100.
        /// </summary>
        public void DrawUserCargoPercent(DataBusObject dataBusObject)
        {
            DrawPercent(dataBusObject, _descLoadPanel.cargoPercentInGamePanel.CargoPercent);
        }

        public void DrawUserCargo(DataBusObject dataBusObject)
        {
            // Scales the raw value by 1/1000 before rounding, so 23456 becomes 23.456 and then 23.
            DrawCargo(dataBusObject, _descLoadPanel.cargoInGamePanel.Cargo, 1f/1000f);
        }

        /// <summary>
        /// Four-digit counterpart of DrawPercent that rounds instead of flooring. With multiplier
        /// 1, 1234.6 rounds to 1235 and all four positions are shown. An amount of 23 formats as
        /// "0023": units shows 3, tens shows 2, and the hundreds and thousands glyphs are hidden.
        /// </summary>
        public void DrawCargo(DataBusObject dataBusObject, AbstractHComponentDescriptor.TonsCargo numbers, float multiplier = 1f)
        {
            int amount = Mathf.RoundToInt((float)dataBusObject.Value * multiplier);

            int digit;
            string digits = amount.ToString("0000");

            //Unit position
            for (int i = 0; i < numbers.NumbersUnit.Length; i++)
            {
                int.TryParse(digits.Substring(3, 1), out digit);
                SetActive(numbers.NumbersUnit[i], digit == i);
            }

            //Ten position
            for (int i = 0; i < numbers.NumbersTen.Length; i++)
            {
                int.TryParse(digits.Substring(2, 1), out digit);
                // A multiplier of at least 10 here (100 and 1000 below) forces the position to be
                // drawn even for small amounts, showing a leading 0. With the default 1, or the
                // 1/1000 used for user cargo, only the amount decides.
                if (amount >= 10 || multiplier >= 10)
                    SetActive(numbers.NumbersTen[i], digit == i);
                else
                    SetActive(numbers.NumbersTen[i], false);
            }

            //Hundred position
            for (int i = 0; i < numbers.NumbersHundred.Length; i++)
            {
                int.TryParse(digits.Substring(1, 1), out digit);
                if (amount >= 100 || multiplier >= 100)
                    SetActive(numbers.NumbersHundred[i], digit == i);
                else
                    SetActive(numbers.NumbersHundred[i], false);
            }

            //Unit of thousand position
            for (int i = 0; i < numbers.NumbersUnitThousand.Length; i++)
            {
                int.TryParse(digits.Substring(0, 1), out digit);
                if (amount >= 1000 || multiplier >= 1000)
                    SetActive(numbers.NumbersUnitThousand[i], digit == i);
                else
                    SetActive(numbers.NumbersUnitThousand[i], false);
            }
        }

        /// <summary>
        /// The unload counters below all draw unscaled through DrawCargo, and each is subscribed
        /// only when its panel's show flag is set.
        /// </summary>
        public void DrawSandUnloadedOnDumper(DataBusObject dataBusObject)
        {
            DrawCargo(dataBusObject, _descLoadPanel.SandUnloadedOnDumperInGamePanel.SandUnloadedOnDumper);
        }

        public void DrawRocksUnloadedOnDumper(DataBusObject dataBusObject)
        {
            DrawCargo(dataBusObject, _descLoadPanel.RocksUnloadedOnDumperInGamePanel.RocksUnloadedOnDumper);
        }

        public void DrawSandUnloadedOnGround(DataBusObject dataBusObject)
        {
            DrawCargo(dataBusObject, _descLoadPanel.SandUnloadedOnGroundInGamePanel.SandUnloadedOnGround);
        }

        public void DrawRocksUnloadedOnGround(DataBusObject dataBusObject)
        {
            DrawCargo(dataBusObject, _descLoadPanel.RocksUnloadedOnGroundInGamePanel.RocksUnloadedOnGround);
        }

        public void DrawMaterialUnloadedOnCrusher(DataBusObject dataBusObject)
        {
            DrawCargo(dataBusObject, _descLoadPanel.MaterialUnloadedOnCrusherInGamePanel.MaterialUnloadedOnCrusher);
        }
    }
}
