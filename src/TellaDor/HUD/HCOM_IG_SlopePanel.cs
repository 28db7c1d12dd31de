/*
 * Shows the road grade as a percentage, with a tilted label and a sign flipped according to
 * direction, driven each frame by the telemetry inclinometer. Initialization caches the Text and
 * RectTransforms and hides both elements. It then checks telemetry, either at once or when the
 * service reports ready, and the component destroys itself if no telemetry info exists. The panel
 * appears only when the grade magnitude reaches MIN_GRADE and the vehicle is not off road. Both
 * visibility and rotation are cached, so the Unity objects are touched only when that state
 * changes.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.UI;
using TelemetryId = TellaDor.Services.Telemetry.TelemetryId;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using Configuration = TellaDor.Configuration;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Description: Displays the road slope and direction
    /// Composition: Texts for slope and sign
    /// </summary>
    public class HCOM_IG_SlopePanel : AbstractHComponent
    {
        [Inject]
        private Configuration.IConfiguration _configuration;

        [Inject]
        private Services.Telemetry.ITelemetryService _telemetryService;

        private HDES_IG_SlopePanel slopePanelDescriptor;

        Text _slopeText;
        RectTransform _infTransform, _signTransform;
        /// <summary>
        /// _currentState starts true so that the SetActive(false) in InitializeSystem actually
        /// deactivates the elements instead of returning early.
        /// </summary>
        bool _currentSlopeRotation, _currentState = true;
        bool _initialized;

        /// <summary>
        /// Grades strictly between -0.61 and 0.61 hide the panel, while exactly 0.61 counts as a
        /// slope.
        /// </summary>
        const float MIN_GRADE = 0.61f;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            slopePanelDescriptor = descriptor as HDES_IG_SlopePanel;

            InitializeSystem();

            if (_telemetryService.IsServiceReady) CheckTelemetry();

            else _telemetryService.OnServiceReady += OnServiceReady;
        }

        void InitializeSystem()
        {
            _slopeText = slopePanelDescriptor.INFSlope.GetComponent<Text>();
            _infTransform = slopePanelDescriptor.INFSlope.GetComponent<RectTransform>();
            _signTransform = slopePanelDescriptor.SlopeSign.GetComponent<RectTransform>();

            SetActive(false);
        }

        public override void ShowComponent(object screenData)
        {
        }

        void OnServiceReady(IService service)
        {
            // The handler is detached before checking, so it runs at most once.
            _telemetryService.OnServiceReady -= OnServiceReady;
            CheckTelemetry();
        }

        void CheckTelemetry()
        {
            if (!_telemetryService.ExistsTelemetryInfo())
            {
                RemoveController();
                return;
            }
            _initialized = true;
        }

        void RemoveController()
        {
            enabled = false;
            UnityEngine.Object.Destroy(gameObject);
        }

        void Update()
        {
            // When no grade is available, the panel keeps whatever visibility it last had.
            if (_telemetryService.TryGetValue(TelemetryId.InclinometerGrade, out var grade)) SetInclinometer(grade);
        }

        /// <summary>
        /// Update inclinometer components with received grade
        /// </summary>
        public void SetInclinometer(float grade)
        {
            // Offroad == 1 means off road, so the negation passed on is true when on road.
            bool isOffRoad = _telemetryService.GetValue(TelemetryId.Offroad) == 1;
            UpdateShowSlopePanel(grade, !isOffRoad);
        }

        void UpdateShowSlopePanel(float grade, bool isOnRoad)
        {
            bool isOnSlope = CheckOnSlope(grade) && isOnRoad;
            if (isOnSlope)
            {
                UpdateSlopeRotation(grade);
                // The grade is rounded before the sign is dropped, so -3.6 becomes -4 and shows as
                // "4%", and 0.7 shows as "1%".
                SetSlopeText(Mathf.RoundToInt(grade));
            }
            SetActive(isOnSlope);
        }

        void SetActive(bool active)
        {
            // The early return avoids calling SetActive on both objects every frame when nothing
            // has changed.
            if (_currentState == active) return;
            _currentState = active;
            slopePanelDescriptor.SlopeSign.SetActive(active);
            slopePanelDescriptor.INFSlope.SetActive(active);
        }

        bool CheckOnSlope(float grade)
        {
            if (grade <= -MIN_GRADE || grade >= MIN_GRADE) return true;
            return false;
        }

        void SetSlopeText(int signedSlope)
        {
            int slope = Mathf.Abs(signedSlope);
            _slopeText.text = $"{slope}%";
        }

        void UpdateSlopeRotation(float grade)
        {
            bool isPositiveGrade = grade >= 0;
            // The transforms are recalculated only when the grade changes sign.
            if (_currentSlopeRotation == isPositiveGrade) return;
            _currentSlopeRotation = isPositiveGrade;
            CalculateSlopeRotation(isPositiveGrade);
        }

        void CalculateSlopeRotation(bool isPositive)
        {
            Vector3 eulerAngles = _infTransform.localEulerAngles;
            // A positive grade tilts the label +30 degrees about z and turns the sign 180 degrees
            // about y. A negative grade uses -30 and 0.
            eulerAngles.z = isPositive ? 30 : -30;
            _infTransform.localEulerAngles = eulerAngles;

            Vector3 signEulerAngles = _signTransform.localEulerAngles;
            signEulerAngles.y = isPositive ? 180 : 0;
            _signTransform.localEulerAngles = signEulerAngles;
        }
    }
}
