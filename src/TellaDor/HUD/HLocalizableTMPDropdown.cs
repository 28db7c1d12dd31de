/*
 * Once Zenject injects the localization service, replaces each option text of the TMP_Dropdown on
 * the same GameObject with its localized string, using the original text as the lookup key. If the
 * service is not ready yet, the work waits for its OnServiceReady event, and OnDestroy removes
 * that handler.
 */
using System;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HLocalizableTMPDropdown : MonoBehaviour
    {
        public bool inAllCaps;

        bool _subscribed = false;

        ILocalizationService _localizationService;

        [Inject]
        void Localize(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
            if (_localizationService.IsServiceReady)
                LocalizeDropdown();
            else
            {
                _localizationService.OnServiceReady += HandleLocalizationServiceReady;
                // Recorded so that OnDestroy unsubscribes only when a handler was actually added.
                _subscribed = true;
            }            
        }

        void HandleLocalizationServiceReady(IService service)
        {
            LocalizeDropdown();
        }

        void LocalizeDropdown()
        {
            TMP_Dropdown thisDropdown = GetComponent<TMP_Dropdown>();

            foreach (var option in thisDropdown.options)
                option.text = inAllCaps ? _localizationService.Get(option.text).ToUpper() : _localizationService.Get(option.text);
        }

        void OnDestroy()
        {
            if (_subscribed)
                   _localizationService.OnServiceReady -= HandleLocalizationServiceReady;
        }
    }
}
