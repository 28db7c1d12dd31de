using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Input events sent by the instructor station over the network: each PI event received on
    /// this station presses, for one input update, the button that the player's custom controller
    /// map binds to its action, so the station's own input handlers take it as a press.
    /// </summary>
    public class NetControllerForRewired : IInitializable
    {
        [Inject] private INetworkMessageService netMessages;
        [Inject] private InputHelper inputHelper;

        private CustomController controller;
        private ControllerMap map;
        private List<int> pressed = new List<int>(), held = new List<int>();

        public void Initialize()
        {
            controller = inputHelper.Player.controllers.CustomControllers.ElementAt(0);
            map = inputHelper.Player.controllers.maps.GetAllMaps(ControllerType.Custom).First();
            netMessages.RegisterServerMessageHandler(NetMessageType.PI_EVENT, OnPIEvent);
            ReInput.InputSourceUpdateEvent += OnInputSourceUpdate;
        }

        private void OnPIEvent(NetworkMessage message)
        {
            var actionId = message.ReadMessage<PIEventNetMessage>().actionId;
            Debug.Log("PI event: action " + actionId);
            pressed.Add(map.GetFirstButtonMapWithAction(actionId).elementIdentifierId);
        }

        private void OnInputSourceUpdate()
        {
            foreach (var element in held) controller.SetButtonValueById(element, false);
            foreach (var element in pressed) controller.SetButtonValueById(element, true);
            (held, pressed) = (pressed, new List<int>());
        }
    }
}
