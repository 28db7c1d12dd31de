using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component that controls the PI event selection and send message behaviour
    /// </summary>
    public class HCOM_PI_Value : AbstractHComponent, IPointerClickHandler
    {
        /// <summary>
        /// Event to inform that we pressed an event so the hud can change it's interactability
        /// </summary>
        public event Action<Selectable> OnClickPIButton;

        /// <summary>
        /// NetService reference
        /// </summary>
        [Inject]
        private INetworkMessageService netService;

        /// <summary>
        /// Info needed for the PI Event to occur and send the corresponding message to the range
        /// </summary>
        private HDES_PI_Value piDescriptor;

        /// <summary>
        /// Reference to the host selectable component from the host entity
        /// </summary>
        private Selectable selectable;

        /// <summary>
        /// Encapsulation to omit the cases when we recibe a netmessage from another instructor wiht an IIP
        /// to know if we should send the message back again to the server or not
        /// </summary>
        private bool _sendNetMessage = true;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            piDescriptor = descriptor as HDES_PI_Value;
            selectable = GetComponent<Selectable>();

            if (selectable is Toggle && piDescriptor.pressedTime > 0)
                ((Toggle)selectable).onValueChanged.AddListener(ToggleValueChanged);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Hold-time buttons send from ToggleValueChanged instead, so this skips them to avoid
            // a double send.
            if (piDescriptor.pressedTime <= 0) SendNetMessage();
        }
        /// <summary>
        /// Event fired when the toggle is pressed with time
        /// </summary>
        private void ToggleValueChanged(bool isOn)
        {
            // Every state change sends at once unless ActivateToggleForTime set the skip flag,
            // which is reset after one use.
            bool sentNow = _sendNetMessage;
            if (_sendNetMessage) SendNetMessage();
            else _sendNetMessage = true;

            if (((Toggle)selectable).isOn && sentNow)
            {
                scheduledMessage = true;
                // Switching on also queues a second send after the hold time; switching off
                // cancels it.
                Invoke(nameof(SendNetMessage), piDescriptor.pressedTime);
            }
            else CancelScheduledMessage();
        }

        public void CancelScheduledMessage()
        {
            if (scheduledMessage)
            {
                CancelInvoke(nameof(SendNetMessage));
                // Clearing the flag lets a later switch-off skip CancelInvoke.
                scheduledMessage = false;
            }
        }

        /// <summary>
        /// Set a flag to omit the next time we recive the message and don't send it back to the server for no reason
        /// </summary>
        public void ActivateToggleForTime()
        {
            // Call this before changing the toggle from a received message, so that change is not
            // sent back to the server.
            _sendNetMessage = false;
        }

        /// <summary>
        /// Notifies the click, sends the PI event with the descriptor's action id to the server and cancels any pending delayed send
        /// </summary>
        private void SendNetMessage()
        {
            // The selectable is looked up again, not taken from the cached field.
            OnClickPIButton?.Invoke(GetComponent<Selectable>());
            netService.ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(piDescriptor.actionId));
            CancelScheduledMessage();
        }

        /// <summary>
        /// Whether a delayed send is pending
        /// </summary>
        private bool scheduledMessage;

        private void OnDestroy()
        {
            // Removes every listener on the toggle, including any added by other code.
            if (selectable is Toggle && piDescriptor.pressedTime > 0)
                ((Toggle)selectable).onValueChanged.RemoveAllListeners();
        }

        public override void ShowComponent(object screenData)
        {
        }
    }
}
