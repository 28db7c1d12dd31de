/*
 * Shows the main vehicle's parking-sensor state as left and right icons plus a distance readout,
 * sliding the panel in and out with animations. After injection it waits for the vehicle to be
 * ready, then either destroys itself when the sensor is disabled or listens for activation
 * changes. Update calls ShowComponent every frame, which returns until the descriptor is set. The
 * activated and isDeactived flags make the slide-in play only on the first active frame and the
 * slide-out only once after deactivation.
 */
using Perception;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_ParkingSensorPanel : AbstractHComponent
    {
        protected HDES_IG_ParkingSensorPanel parkingSensorDescriptor;
        
        SpriteAtlas atlas;

        /// <summary>
        /// Changed only by the perception controller's activation event.
        /// </summary>
        bool activated;
        /// <summary>
        /// True while the panel is hidden or sliding out. It starts true in Start so the first
        /// activation animates in.
        /// </summary>
        bool isDeactived;

        IVehicleService vehicleService;
        IVehiclePerceptionController vehiclePerception;

        /// <summary>
        /// Zenject method injection. It requests the sprite atlas by name with a callback and keeps
        /// the returned value; the callback overwrites it when the atlas is ready.
        /// </summary>
        [Inject]
        public void PostInject(IVehicleService _vehicleService)
        {
            vehicleService = _vehicleService;
            vehicleService.SubscribeVehicleReady(onServiceReady);
            atlas = _guiService.GetSpriteAtlas("HUD_IG_Atlas.spriteatlas", HandleOnAtlasReady);
        }

        private void onServiceReady()
        {
            // Without a perception controller the panel neither subscribes nor destroys itself, so
            // activated stays false.
            if (vehicleService.MainVehicle.PerceptionController == null) return;

            vehiclePerception = vehicleService.MainVehicle.PerceptionController;

            if (!vehiclePerception.IsParkingSensorEnabled)
            {
                gameObject.SetActive(false);
                // When the sensor is disabled on this vehicle, the panel is removed rather than
                // just hidden.
                Destroy(gameObject);

            } else
            {   
                vehiclePerception.OnParkingSensorActivated += OnParkingSensorActivate;
            }
        }

        private void Start()
        {
            activated = false;
            isDeactived = true;
        }

        private void Update()
        {
            ShowComponent(null);
        }

        public override void ShowComponent(object screenData)
        {
            if (ObjectUtil.IsNull(parkingSensorDescriptor))
                return;
            if (activated)
            {
                if (vehiclePerception.IsEntityInParkingSensor)
                {
                    // A comparer of -1 lights only the left icon, 0 lights both and 1 lights only
                    // the right; any other value turns both off.
                    switch (vehiclePerception.ParkingSensorDistanceComparer)
                    {
                        case -1:
                            parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
                            parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
                            break;
                        case 0:
                            parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
                            parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
                            break;
                        case 1:
                            parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
                            parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
                            break;
                        default:
                            parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
                            parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
                            break;
                    }
                    SetDistanceInMeters(vehiclePerception.DistanceDetectedInParkingSensor);
                } else
                {
                    parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
                    parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
                    // With nothing detected, the readout shows a placeholder instead of a number.
                    SetDistanceInMeters(-1f);
                }
                // isDeactived is true only on the first frame after activation, so ShowPanel
                // restarts the slide-in then and does nothing on later frames.
                ShowPanel(isDeactived);
                isDeactived = false;
            }
            else if (!isDeactived)
            {
                HideComponent();
            }
        }

        /// <summary>
        /// Rewinds both clips to time 0 and plays them forward.
        /// </summary>
        private void ShowPanel(bool activateAnim)
        {
            if (activateAnim)
            {
                var headerAnimation = parkingSensorDescriptor.ParkingSensorHeader.gameObject.GetComponent<Animation>();
                var bodyAnimation = parkingSensorDescriptor.ParkingSensorBody.gameObject.GetComponent<Animation>();
                headerAnimation["sliding_parkingSensor"].time = 0f;
                bodyAnimation["slidingBody_parkingSensor"].time = 0f;
                headerAnimation["sliding_parkingSensor"].speed = 1;
                bodyAnimation["slidingBody_parkingSensor"].speed = 1;
                headerAnimation.Play();
                bodyAnimation.Play();
            }
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            parkingSensorDescriptor = (HDES_IG_ParkingSensorPanel)descriptor;
        }

        /// <summary>
        /// Plays the same clips backwards from their end, reversing the slide-in. Setting
        /// isDeactived stops ShowComponent from calling this again every frame.
        /// </summary>
        public override void HideComponent()
        {
            var headerAnimation = parkingSensorDescriptor.ParkingSensorHeader.gameObject.GetComponent<Animation>();
            var bodyAnimation = parkingSensorDescriptor.ParkingSensorBody.gameObject.GetComponent<Animation>();
            headerAnimation["sliding_parkingSensor"].time = headerAnimation["sliding_parkingSensor"].length;
            bodyAnimation["slidingBody_parkingSensor"].time = bodyAnimation["slidingBody_parkingSensor"].length;
            headerAnimation["sliding_parkingSensor"].speed = -1;
            bodyAnimation["slidingBody_parkingSensor"].speed = -1;
            headerAnimation.Play();
            bodyAnimation.Play();
            isDeactived = true;
        }

        private void OnDisable()
        {
            if(vehiclePerception != null) vehiclePerception.OnParkingSensorActivated -= OnParkingSensorActivate;
        }

        private void SetDistanceInMeters(float distance)
        {
            // A negative distance shows "-.-". Otherwise the value gets one decimal with a dot
            // regardless of culture, so 1.26 shows as "1.3".
            string distanceText = distance >= 0f ? distance.ToString("0.0", CultureInfo.InvariantCulture) : "-.-";
            // Wraps the text in a TextMeshPro monospace tag so the digits keep a fixed width as
            // the value changes.
            parkingSensorDescriptor.ParkingSensorText.text = string.Format("<mspace=0.3em>" + distanceText + "</mspace>");
        }

        private void OnParkingSensorActivate(bool activate) {
            activated = activate;
        }

        private void HandleOnAtlasReady(Object commonAtlas)
        {
            atlas = (SpriteAtlas)commonAtlas;

            //refresh Panel
            ShowComponent();
            base.ShowComponent();
        }
    }
}
