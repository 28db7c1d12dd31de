/*
 * Marked obsolete; creates the login state machine by instantiating the UserInstructorLoginFSM
 * prefab from Resources and injecting it through the container. The product and country arguments
 * do not change which prefab is loaded; the parameterless overload reads them from the Product_Key
 * and Configuration_Language settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;

namespace TellaDor.Login
{
	[Obsolete]
	public class LoginFsmFactory : IExtendedLoginFsmFactory
	{
		[SerializeField]
		private Dictionary<string, string> loginPrefabsRegistry;

		protected DiContainer Container;
		protected IConfiguration configuration;

		public LoginFsmFactory(IConfiguration configuration, DiContainer container)
		{
			this.configuration = configuration;
			Container = container;
		}

		public GameObject CreateLoginFSM(string product, string country)
		{
			var prefab = Resources.Load<GameObject>("UserInstructorLoginFSM");
			var instance = GameObject.Instantiate(prefab);

			Container.InjectGameObject(instance);

			return instance;
		}

		public GameObject CreateLoginFSM()
		{
			return CreateLoginFSM(configuration.GetValue("Product_Key"), configuration.GetValue("Configuration_Language"));
		}
	}
}
