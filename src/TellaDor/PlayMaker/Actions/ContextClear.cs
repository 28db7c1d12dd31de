/*
 * PlayMaker action that clears all data held by the context service and finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;
using TellaDor.Queues;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR ContextService")]
    [HutongGames.PlayMaker.Tooltip("Clear all data from context")]
    public class ContextClear : ContextFsmStateAction
    {
        public override void ExecuteContextOperation()
        {
            ContextService.Clear();
            Finish();
        }
    }
}
