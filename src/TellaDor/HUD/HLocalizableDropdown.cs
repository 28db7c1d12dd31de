/*
 * Translates each dropdown option once: option texts serve as localization keys and are replaced
 * by their translations, upper-cased when inAllCaps is set. If the service is not ready at
 * injection, the component waits for its ready event and unsubscribes on destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using TellaDor.HUD;

namespace TellaDor.HUD
{
    public class HLocalizableDropdown : MonoBehaviour
    {
        public bool inAllCaps;

        ILocalizationService _localizationService;
		bool _subscribed = false;

		[Inject]
		void Localize(ILocalizationService localizationService)
		{
			_localizationService = localizationService;
			if (_localizationService.IsServiceReady)
				LocalizeDropdown();
			else
			{// wait for the service to be ready
				_localizationService.OnServiceReady += HandleLocalizationServiceReady;
				_subscribed = true;
			}
		}

		void HandleLocalizationServiceReady(IService service)
		{
			LocalizeDropdown();
		}

		void LocalizeDropdown()
		{
			Dropdown dropdown = GetComponent<Dropdown>();
			// Texts are replaced in place, so a second run would use the translations as keys.
			foreach(Dropdown.OptionData option in dropdown.options)
				option.text = inAllCaps ? _localizationService.Get(option.text).ToUpper() : _localizationService.Get(option.text);
		}

		void OnDestroy()
		{
			if(_subscribed)
				_localizationService.OnServiceReady -= HandleLocalizationServiceReady;
		}
	}
}
