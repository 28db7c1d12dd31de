/*
 * Points a HUD arrow from the main vehicle toward a target chosen by the training manager and
 * shows the distance to it. InitializeComponent hands setActive, stop and the component itself to
 * the scene service, then disables the component. setActive enables it, so Update turns the arrow
 * every frame and refreshes the distance text periodically. stop hides everything once the
 * target's SmartTrigger reports the goal reached.
 */
using MojoSharp.SmartObjects;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_NavigationSystem : AbstractHComponent
    {

        [Inject]
        private IVehicleService _vehicleService;

        [Inject] private TrainingManagerSceneService _tmSceneService;

        private HDES_IG_NavigationSystem _descriptor;

        private int _textUpdateCounter = 0;
        private Transform _target;
        private Transform _origin;
        private RectTransform _arrowSpriteRectTransform;
        private Image _background;
        private SmartTrigger _targetSmartTrigger;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_IG_NavigationSystem)descriptor;
            _origin = _vehicleService.MainVehicle.Model3D.transform;
            _arrowSpriteRectTransform = _descriptor.arrowSpriteRectTransform;
            _background = _descriptor.Background;
            _tmSceneService.setNavigationSystemActive = setActive;
            _tmSceneService.stopNavigationSystem = stop;
            _tmSceneService.navSysHudController = this;
            enabled = false;
        }

        public void setActive(GameObject target)
        {
            enabled = true;
            _target = target.transform;
            distanceTextUpdate();
            _arrowSpriteRectTransform.gameObject.SetActive(true);
            _descriptor.distanceText.gameObject.SetActive(true);
            if (_background != null)
                _background.enabled = true;
            _targetSmartTrigger = target.GetComponent<SmartTrigger>();
            if (ObjectUtil.IsNull(_targetSmartTrigger))
                Debug.LogError("SmartTrigger component not found. Target is not a smart trigger or the component is missing.");
            // Only stop(SmartTrigger) with the current target's trigger ends navigation, so events
            // from earlier targets' triggers are ignored.
            _targetSmartTrigger.NavigationSystemGoalTriggerEnter += stop;
        }

        public void stop(SmartTrigger trigger)
        {
            if (trigger == _targetSmartTrigger)
            {
                stop();
            }
        }

        public void stop()
        {
            _arrowSpriteRectTransform.gameObject.SetActive(false);
            _descriptor.distanceText.gameObject.SetActive(false);
            if (_background != null)
                _background.enabled = false;
            enabled = false;
        }

        private void Update()
        {
            _arrowSpriteRectTransform.localRotation = Quaternion.Euler(0, 0, GetTargetAngleFromUser());

            // The counter is checked before it is incremented, so the first refresh comes on the
            // tenth frame and later ones every ninth frame.
            if (_textUpdateCounter > 8)
            {
                _textUpdateCounter = 0;
                distanceTextUpdate();
            }
            _textUpdateCounter++;
        }

        private float GetTargetAngleFromUser()
        {
            // Gets the target direction in the vehicle's local space and drops its height.
            // atan2(x, z) gives the yaw: a local (1, 0, 0) gives 90 degrees, returned as -90 plus
            // AngleOffset, because UI Z rotation is positive counter-clockwise.
            Vector3 dir = _origin.transform.InverseTransformDirection(_target.transform.position - _origin.transform.position);

            dir.y = 0;
            float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            return angle * -1f + _descriptor.AngleOffset;
        }


        private void distanceTextUpdate()
        {
            float distance = Vector3.Distance(_vehicleService.MainVehicle.Model3D.transform.position, _target.position);
            // Keeps the text before the first comma of the current-culture string, so "12,7" shows
            // "12 m"; a dot separator is left intact.
            _descriptor.distanceText.text = distance.ToString().Split(',')[0] + " m";
        }

        public override void ShowComponent(object screenData)
        {

        }
    }
}
