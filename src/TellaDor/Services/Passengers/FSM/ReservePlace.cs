using HutongGames.PlayMaker;
using TellaDor.Services.Passengers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TellaDor.Services.Passengers.FSM
{
	/// <summary>
	/// Action used to reserve/unreserve a place for a passenger.
	/// </summary>
	[ActionCategory("Passenger")]
	public class ReservePlace : FsmStateAction
	{
		/// <summary>
		/// Passenger reference.
		/// </summary>
		[ObjectType(typeof(Passenger))]
		[RequiredField]
		public FsmObject passenger;
		
		/// <summary>
		/// Place reference.
		/// </summary>
		[RequiredField]
		[ObjectType(typeof(Place))]
		public FsmObject place;

		/// <summary>
		/// Boolean representing if the action mark as taken or free the place
		/// </summary>
		[UIHint(UIHint.FsmBool)]
		public FsmBool reserve;

		/// <summary>
		/// Runs once per state entry; reserve true takes the place and false releases whatever the
		/// passenger holds, ignoring the place field.
		/// </summary>
		public override void OnEnter()
		{
			Place place = this.place.Value as Place;
			Passenger passenger = this.passenger.Value as Passenger; 
			
			if (reserve.Value)
			{
				passenger.ReservePlace(place);				
			}
			else
			{
				passenger.ReleasePlace();
			}
			
			Finish();
		}
	}
}
