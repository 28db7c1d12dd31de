/*
 * Checks the AGX runtime and the native handler's license status and, when either one is invalid,
 * tries to unlock with the license string supplied through Initialize. The results are only logged
 * and nothing is returned, so callers learn nothing from CheckLicense directly.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class AGXLicenseManager : MonoBehaviour
{

    public void Initialize(string _license)
    {
        LicenseString = _license;
    }
    
    public void CheckLicense()
    {
        
        runtimeValid = agx.Runtime.instance().isValid();
        nativeValid = AGXUnity.NativeHandler.Instance.HasValidLicense;
        Debug.Log($"{GetType()} Runtime is valid: {runtimeValid}");
        Debug.Log($"{GetType()} License is valid: {nativeValid}");
        // Either check failing leads to the unlock path; a literal "false" string means no license
        // was provided, so only a warning is logged.
        if ( runtimeValid == false || nativeValid == false)
        {
            Debug.Log($"{GetType()} License not valid. Checking Cerberus");
            if (LicenseString!="false")
            {
                Unlock();
            }
            else
            {
                Debug.LogWarning($"{GetType()} Cerberus didn't provide a license");
            }
        }
    }

    private void Unlock()
    {

        var unlocked = AGXUnity.NativeHandler.Instance.VerifyAndUnlock(LicenseString);
        Debug.Log($"{GetType()} Native Unlocked: {unlocked}");
        // Both flags are read again after VerifyAndUnlock so the log shows the state after the
        // attempt.
        runtimeValid = agx.Runtime.instance().isValid();
        nativeValid = AGXUnity.NativeHandler.Instance.HasValidLicense;
        Debug.Log($"{GetType()} Runtime is valid: {runtimeValid}");
        Debug.Log($"{GetType()} License is valid: {nativeValid}");
    }
    
    public string LicenseString = "";
    public bool doUnlock = false;
    private bool runtimeValid = false;
    private bool nativeValid = false;

}
