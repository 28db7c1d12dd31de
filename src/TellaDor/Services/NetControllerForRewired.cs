using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Input events sent by the instructor station over the network: each PI event received on
    /// this station presses its action on the input for two frames, so the station's own input
    /// handlers take it as a press of their button.
    /// </summary>
    public class NetControllerForRewired : IInitializable, ITickable
    {
        [Inject] private INetworkMessageService netMessages;

        private readonly Dictionary<int, int> pressedAt = new Dictionary<int, int>();

        public void Initialize()
        {
            netMessages.RegisterServerMessageHandler(NetMessageType.PI_EVENT, OnPIEvent);
        }

        private void OnPIEvent(NetworkMessage message)
        {
            var actionId = message.ReadMessage<PIEventNetMessage>().actionId;
            Debug.Log("PI event: action " + actionId);
            Rewired.ReInput.SetButton(actionId, true);
            pressedAt[actionId] = Time.frameCount;
        }

        public void Tick()
        {
            foreach (var pressed in new List<KeyValuePair<int, int>>(pressedAt))
                if (Time.frameCount >= pressed.Value + 2)
                {
                    Rewired.ReInput.SetButton(pressed.Key, false);
                    pressedAt.Remove(pressed.Key);
                }
        }
    }
}
