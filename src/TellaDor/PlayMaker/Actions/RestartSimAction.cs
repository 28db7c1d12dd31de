/*
 * PlayMaker action that restarts the application through AppQuit.RestartApp, passing the injected
 * coroutine service, then finishes.
 */
using TellaDor.Services;
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{

	[ActionCategory("Restart")]
    [HutongGames.PlayMaker.Tooltip("Restart Simulation")]
    public class RestartSimAction : FsmStateAction
	{
		[Inject]
		ICoroutineService coroutineService;

		public override void OnEnter()
		{
			base.OnEnter();

            TellaDor.AppQuit.RestartApp(coroutineService);
            Finish();
         }
		
	}
}
