using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;
using TellaDor.ZMS;
using TellaDor.HUD;

namespace TellaDor.HUD
{
	/// <summary>
	/// Base for buttons that react to pointer clicks and submit the same way, both calling
	/// ProcessOnClick.
	/// </summary>
	public abstract class HButton : HWidget, ISubmitHandler, IMoveHandler, ISelectHandler, IPointerClickHandler

	{
		[Inject]
		protected IEventHUB eventHUB;

		/// <summary>
		/// Reference for button title
		/// </summary>
		public Text ButtonTitle;

		/// <summary>
		/// Button component 
		/// </summary>
		protected Button _ButtonComponent;

		/// <summary>
		/// Scroll component 
		/// </summary>
		protected ScrollRect _ScrollView;

		/// <summary>
		/// Processes the on click function.
		/// </summary>
		public abstract void ProcessOnClick();

		private void Awake()
		{
			// Reads the Button from the same object; null if none is attached.
			_ButtonComponent = GetComponent<Button>();
		}

		/// <summary>
		/// Manages button on click function.
		/// </summary>
		private void onClick()
		{
			ProcessOnClick();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			ProcessOnClick();
		}

		/// <summary>
		/// Called when a row is selected. 
		/// manages button feedback.
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		private void OnHover(Boolean active)
		{
			// Hovering selects this object so keyboard or pad navigation continues from it.
			if (active)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}

		/// <summary>
		/// Processes the on select event  
		/// </summary>


		public virtual void ProcessOnSelect()
		{
		}

		/// <summary>
		/// Processes the on Navigate actions 
		/// </summary>
		protected virtual void OnNavigate(KeyCode key)
		{
		}

		/// <summary>
		/// Raises the submit event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnSubmit(BaseEventData eventData)
		{
			// Submit from keyboard or pad acts as a click.
			ProcessOnClick();
		}

		/// <summary>
		/// Raises the move event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnMove(AxisEventData eventData)
		{
		}

		/// <summary>
		/// Raises the select event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnSelect(BaseEventData eventData)
		{
			// Selection is forwarded so subclasses can add feedback.
			ProcessOnSelect();
		}
	}
}
