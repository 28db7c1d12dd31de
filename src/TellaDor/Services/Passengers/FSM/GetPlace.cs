using System;
using HutongGames.PlayMaker;
using TellaDor.Services.Passengers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TellaDor.Services.Passengers.FSM
{
	/// <summary>
	/// This Action let us to obtain a reference to a place of a bus.
	/// </summary>
	[ActionCategory("Passenger")]
	public class GetPlace : FsmStateAction
	{
		/* For the inspector:*/ [HideInInspector] public int option;
		/// <summary>
		/// The Component from where we obtain the origin, traditionally the passenger CTransform.
		/// </summary>
		[ObjectType(typeof(Component))]
		[RequiredField]
		public FsmObject origin;
		/// <summary>
		/// The PlaceManager reference.
		/// </summary>
		[ObjectType(typeof(PlaceManager))]
		[RequiredField]
		public FsmObject placeManager;
		/// <summary>
		/// The Place result reference.
		/// </summary>
		
		[ObjectType(typeof(Place))]
		[RequiredField]
		[ActionSection("Store")]
		public FsmObject place;
		
		/// <summary>
		/// The Pose result value given by the place get.
		/// </summary>
		[ObjectType(typeof(Pose))]
		public FsmEnum pose;
		/// <summary>
		/// The position result value given by the place get.
		/// </summary>
		public FsmVector3 targetPosition;
		/// <summary>
		/// The Rotation result value given by the place get.
		/// </summary>
		public FsmQuaternion targetRotation;


		/// <summary>
		/// Method used to read the PlaceManager booth n passenger and get the proper place.
		/// </summary>
		public override void OnEnter()
		{
			// Writes the chosen place and its pose, position and rotation into the FSM variables,
			// then finishes in the same frame.
			Place place = DoGetPlace();
			
			this.place.Value = place;
			pose.Value = place.Pose;
			targetPosition.Value = place.transform.position;
			targetRotation.Value = place.transform.rotation;
			Finish();
		}

		/// <summary>
		/// Internal method used to read the different options given in OnEnter.
		/// </summary>
		private Place DoGetPlace()
		{
			PlaceManager placeReservation = placeManager.Value as PlaceManager;
			Transform passengerTransform = (origin.Value as Component).transform;
			// The passenger's world position is used as the query point, not an offset.
			Vector3 originPosition = passengerTransform.position;
			
			switch (option)
			{
				// option is hidden and set by the inspector: 0 asks for the better place, 1 for
				// the closest one.
				case 0:
					return placeReservation.GetBetterPlace(originPosition);
				case 1:
					return placeReservation.GetClosestPlace(originPosition);
				
				default:
					// Any other option value throws, so the state fails when it enters.
					throw new ArgumentOutOfRangeException(nameof(option), "Option not valid");
			}
		}
	}
}
