/*
 * Shows the bundle version in a Text label. It reads the version directly if the bundle service is
 * ready, and otherwise waits for the service's version event.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

[Obsolete("Version label included in monitor prefab")]
public class HSimBundleVersionLabel: MonoBehaviour
{
    public Text Label;
    
    [Inject]
    private IBundleService bundleservice;
    
    [Inject]
    protected void Initialize() {
        if (bundleservice.IsServiceReady) {
            Label.text = bundleservice.ReadLatestVersion();
        }
        else
        {
            // The handler unsubscribes itself after the first result, so the label is set only
            // once.
            bundleservice.OnBundleVersionResult += HandleLabelversion;
        }

        
    }
    
    private void HandleLabelversion(string result)
    {
        Label.text = result;
        bundleservice.OnBundleVersionResult -= HandleLabelversion;
    }
    
}
