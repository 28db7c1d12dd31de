/*
 * Sets the user environment variable UserAuthorization to "True", then quits the application; a
 * failure setting the variable is only logged, and the quit still happens.
 */
using System;
using System.Diagnostics;
using HutongGames.PlayMaker;
using UnityEngine;


namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("JALTALOR Update")]
	public class LaunchUpdateAction : FsmStateAction
	{
		public override void OnEnter()
		{
            try
            {
                Environment.SetEnvironmentVariable("UserAuthorization", bool.TrueString, EnvironmentVariableTarget.User);
            }
            catch
            {
                UnityEngine.Debug.Log("Error: Environment.SetEnvironmentVariable(UserAuthorization, bool.TrueString, EnvironmentVariableTarget.User);");
            }

            Application.Quit();
			Finish();
		}
	}
}
