/*
 * Highlights one of three obstacle-distance buttons from a distance value. Values reach
 * OnClickDistanceObstacleButton either directly or from PI_SPAWNDISTANCE network messages, whose
 * handler is registered at injection and removed in OnDisable. InitializeComponent starts at 50.
 * 100 maps to the easy button, 30 to the immediate one and 50 to the difficult one, and any other
 * value leaves the highlight unchanged.
 */
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DistanceObstacles : AbstractHComponent
    {
        private HDES_PI_DistanceObstacles distanceObstaclesDescriptor;

        #region Services and Factories

        [Inject] private INetworkMessageService netMessageService;

        /// <summary>
        /// Registration handle from Init, needed by OnDisable to remove the handler.
        /// </summary>
        private NetworkMessageID networkMessageId;

        #endregion

        #region Initialize

        /// <summary>
        /// Zenject runs this injected method after filling the injected fields, so
        /// netMessageService is set when the handler is registered.
        /// </summary>
        [Inject]
        private void Init()
        {
            networkMessageId = netMessageService.RegisterClientMessageHandler<CrossingSpawnDistanceNetMessage>(
                NetMessageType.PI_SPAWNDISTANCE,
                OnDistanceChanged);
        }

        #endregion

        public void OnClickDistanceObstacleButton(float obstacleDistance)
        {
            if (ObjectUtil.IsNotNull(obstacleDistance))
            {
                // The float is compared through MathUtils.AreEquals rather than ==; e.g. 30 lights
                // only the immediate button.
                if (MathUtils.AreEquals(obstacleDistance, 100))
                {
                    ToggleVisualActivation(distanceObstaclesDescriptor.easyDistanceButton, true);
                    ToggleVisualActivation(distanceObstaclesDescriptor.immediateDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.difficultDistanceButton, false);
                }
                else if (MathUtils.AreEquals(obstacleDistance, 30))
                {
                    ToggleVisualActivation(distanceObstaclesDescriptor.easyDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.immediateDistanceButton, true);
                    ToggleVisualActivation(distanceObstaclesDescriptor.difficultDistanceButton, false);
                }
                else if (MathUtils.AreEquals(obstacleDistance, 50))
                {
                    ToggleVisualActivation(distanceObstaclesDescriptor.easyDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.immediateDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.difficultDistanceButton, true);
                }
            }
        }

        private void OnDistanceChanged(BaseNetMessage netMsg)
        {
            // The handler was registered for CrossingSpawnDistanceNetMessage, and its distance
            // goes through the same mapping a click uses.
            var message = netMsg as CrossingSpawnDistanceNetMessage;

            OnClickDistanceObstacleButton(message.distance);
        }

        /// <summary>
        /// Empty and does not call the base, so showing the component changes nothing; the buttons
        /// follow only initialization, calls and network messages.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// The descriptor must be cast before the call below, which uses it; 50 makes the difficult
        /// button the starting highlight.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            
            distanceObstaclesDescriptor = (HDES_PI_DistanceObstacles) descriptor;
            
            OnClickDistanceObstacleButton(50);
        }

        private void OnDisable()
        {
            netMessageService.UnRegisterClientMessageHandler(networkMessageId);
        }
    }
}
