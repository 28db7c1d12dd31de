/*
 * Localizes a TextMeshPro label by using its text as the key, then formats the result: inAllCaps
 * upper-cases it, and otherwise OnlyFirstInCap capitalizes only its first letter. It waits for the
 * service's ready event when needed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using TMPro;

namespace TellaDor.HUD
{
	public class HLocalizableTextMeshProLabel : MonoBehaviour
	{
		public bool inAllCaps;
		public bool OnlyFirstInCap = false;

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
				_subscribed = true;
			}
		}

		void HandleLocalizationServiceReady(IService service)
		{
			LocalizeLabel();
		}

		void LocalizeLabel()
		{
			TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
			text.text = GetFormattedString(_localizationService.Get(text.text));
		}
		string GetFormattedString(string localizedString)
		{

			// inAllCaps takes precedence; OnlyFirstInCap matters only when inAllCaps is off.
			if(inAllCaps)
				return localizedString.ToUpper();
			else {

				if (OnlyFirstInCap)
				{
					// Example: "hELLO wORLD" becomes "Hello world" and "a" becomes "A"; an empty
					// string is returned unchanged.
					if (localizedString.Length > 0)
					{
						string firstLetter = localizedString[0].ToString().ToUpper();
						if (localizedString.Length > 1) 
							return firstLetter+localizedString.Substring(1).ToLower();

						return firstLetter;
					}
				}

				return localizedString;
			}
		}
		void OnDestroy()
		{
			if(_subscribed)
				_localizationService.OnServiceReady -= HandleLocalizationServiceReady;
		}
	}
}
