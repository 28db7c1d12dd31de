/*
 * Drives a HUD monitor's background, logo and version texts. setBackground records a state and
 * cross-fades the active and passive backgrounds and the logo images to match it.
 * ActivateBackgroundLayers later reads that recorded state to decide whether to swap the active
 * background's material.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HUDMonitor : MonoBehaviour
{
    private bool _isMainMonitor;
    
    public GameObject m_ActiveBackground;
    public GameObject m_PassiveBackground;

    public Image m_Logo;
    public Image m_LogoBackground;
    public TMP_Text _version;
    public TMP_Text _TMversion;
    public GameObject Panels;
    /// <summary>
    /// Only the monitor with Id 1 can have its background layers changed.
    /// </summary>
    public int Id;
    /// <summary>
    /// Searched by name, ignoring case; null entries are skipped.
    /// </summary>
    public Material[] layerMaterials;

    /// <summary>
    /// Written only by setBackground and read by ActivateBackgroundLayers.
    /// </summary>
    protected BackgroundStates backgroundState;
    
    public bool IsMainMonitor
    {
        get { return _isMainMonitor; }
        set { _isMainMonitor = value; }
    }

    public void SetVersion(string version)
    {
        _version.text = version;
    }

    public void SetTMVersion(string version)
    {
        _TMversion.text = version;
    }

    [System.Obsolete("Use HProductLogo")]
    public void setLogo(Sprite Logo)
    {
    }

    public void setBackground(BackgroundStates state)
    {
        backgroundState = state;
        
        // CrossFadeAlpha fades to the target alpha over the given seconds of scaled time. In
        // Active the backgrounds fade over 1.8 s, while the logo fades out faster, in 1 s.
        switch (state)
        {
            case BackgroundStates.Active:

                m_ActiveBackground.GetComponent<Image>().CrossFadeAlpha(1, 1.8f, false);
                m_PassiveBackground.GetComponent<Image>().CrossFadeAlpha(0, 1.8f, false);
                m_Logo.CrossFadeAlpha(0, 1f, false);
                m_LogoBackground.CrossFadeAlpha(0, 1f, false);
                break;

            // Passive shows the passive background and the logo, and hides the active background.
            case BackgroundStates.Passive:
                m_ActiveBackground.GetComponent<Image>().CrossFadeAlpha(0, 1.8f, false);
                m_PassiveBackground.GetComponent<Image>().CrossFadeAlpha(1, 1.8f, false);
                m_Logo.CrossFadeAlpha(1, 1.8f, false);
                m_LogoBackground.CrossFadeAlpha(1, 1.8f, false);
                break;

                // if Inactive:
            default:
                // Any other state fades everything out; the logo background takes 1 s, the rest
                // 1.8 s.
                m_ActiveBackground.GetComponent<Image>().CrossFadeAlpha(0, 1.8f, false);
                m_PassiveBackground.GetComponent<Image>().CrossFadeAlpha(0, 1.8f, false);
                m_Logo.CrossFadeAlpha(0, 1.8f, false);
                m_LogoBackground.CrossFadeAlpha(0, 1f, false);
                break;

        }
    }
    /// <summary>
    /// Method that activates the graphic layers within the HUD monitor's background that are needed 
    /// to render the desired visual effects.
    /// </summary>
    public void ActivateBackgroundLayers(string materialName)
    {
        // The material stays unchanged unless this is monitor 1 and its last set state is Active.
        if (Id != 1 || backgroundState != BackgroundStates.Active) return;
        
        var found = false;
        // The loop stops at the first match: with materials "Glow" and "glow", the name "GLOW"
        // applies the first one.
        for (var i = 0; i < layerMaterials.Length && !found; i++)
        {
            var mat = layerMaterials[i];            
            if (mat == null) continue;
            
            if (mat.name.ToLower() == materialName.ToLower())
            {
                m_ActiveBackground.GetComponent<Image>().material = mat;
                found = true;
            }
        }
    }
}
