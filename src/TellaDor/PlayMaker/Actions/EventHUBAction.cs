using HutongGames.PlayMaker;
using TellaDor.ZMS;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// This action raises an event on the Event Bus of the signal corresponding to the ScriptableObject assigned in its input.
    /// 
    /// This action internally uses the service injection capabilities to get the EventHUB instance.  In other words,
    /// chances are this will work for any service registered with <see cref="SceneContext"/>.  If it doesn't, feel free
    /// to add other services using addional bindings.
    /// </summary>
    [ActionCategory("JALTALOR Event HUB")]
    public class EventHUBAction : FsmStateAction
    {
        [Inject]
        private IEventHUB eventHUB;

        public FsmObject message;

        public override void OnEnter()
        {
            base.OnEnter();
            // The message object must be a ScriptableObject, or the cast throws.
            eventHUB.Publish((ScriptableObject)message.Value);
        }
    }
}
