/*
 * Asset referencing the prefabs for the traffic, vehicle and traffic-vehicle factory
 * implementations, and naming the rearview implementation by string.
 */
using UnityEngine;

namespace TellaDor.Services
{
	public class CustomServicesDefinition : ScriptableObject
	{

		public GameObject TrafficServiceImpl;
		
		public GameObject VehicleServiceImpl;
	
		public GameObject TrafficVehicleFactoryImpl;

		public string RearviewServiceImpl;
	}
}
