/*
 * Logs each PlayMaker lifecycle call; OnUpdate logs every frame because the action never calls
 * Finish.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("JALTALOR Test")]
	public class TestPMAction : FsmStateAction
	{
		public override void Awake()
		{
			base.Awake();
			Debug.Log("Awake");
		}

		public override void OnEnter()
		{
			base.OnEnter();
			Debug.Log("OnEnter");
		}

		public override void OnUpdate()
		{
            Debug.Log("OnUpdate");
		}
	}
}
