/*
 * Replaces a Text's content, used as a localization key, with its translation, upper-cased when
 * inAllCaps is set. Translation happens at injection or, if the service is not ready yet, on its
 * ready event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD
{
    public class HLocalizableLabel : MonoBehaviour
    {
        public bool inAllCaps;

        ILocalizationService _localizationService;
		bool _subscribed = false;

		[Inject]
		void Localize(ILocalizationService localizationService)
		{
			_localizationService = localizationService;
			if (_localizationService.IsServiceReady)
				LocalizeLabel();
			else
			{// wait for the service to be ready
				_localizationService.OnServiceReady += HandleLocalizationServiceReady;
				// Remembers the subscription so that OnDestroy removes the handler only when it
				// was added.
				_subscribed = true;
			}
		}

		void HandleLocalizationServiceReady(IService service)
		{
			LocalizeLabel();
		}
	
		void LocalizeLabel()
		{
			Text text = GetComponent<Text>();
			text.text = inAllCaps ? _localizationService.Get(text.text).ToUpper() : _localizationService.Get(text.text);
		}

		void OnDestroy()
		{
			if(_subscribed)
				_localizationService.OnServiceReady -= HandleLocalizationServiceReady;
		}
	}
}
