/*
 * A widget that raises OnClickButton on each pointer click and logs it; it ignores applied data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;


namespace TellaDor.HUD
{
	public class HEventButton : HWidget, IPointerClickHandler
	{

		public event Action OnClickButton;

		public override void ApplyData(object data)
		{
			
		}

		public override void RefreshData(object data)
		{
			
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// A handler must be subscribed before any click.
			OnClickButton();
			Debug.Log("Click HEventButton");
		}


	}
}
