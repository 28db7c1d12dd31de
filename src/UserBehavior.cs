/*
 * Applies breathalyzer and tiredness screen effects to the camera image through one material with
 * several shader passes. Init reads both levels from the context's original exercise parameters.
 * The UI methods change levels and store them in the modified parameters. A breathalyzer level
 * copies its preset's values into material floats. A tiredness level sets an eye-close value, and
 * HIGH or MEDIUM start a blink coroutine that lowers the value toward a limit and raises it back.
 * Update pushes the current value to the material every frame. OnRenderImage chains the passes
 * through two temporary textures.
 */
using TellaDor.Services;
using System.Collections;
using UnityEngine;

public class UserBehavior : MonoBehaviour
{
    public Material m_Mat;

    /// <summary>
    /// True while tiredness blinking is active; it keeps the blink loop running and enables both
    /// Update's material push and the extra render passes.
    /// </summary>
    private bool _tirednessLevel = false;
    /// <summary>
    /// True for HIGH, MEDIUM and LOW, false for NONE; when both flags are false, OnRenderImage only
    /// copies the frame.
    /// </summary>
    private bool _breathalyerLevel = false;

    #region User behaviors examples

    //USER BEHAVIOR EXAMPLES

    public UserBehaviorPreset BreathalyerHighLevel;
    public UserBehaviorPreset BreathalyerMediumLevel;
    public UserBehaviorPreset BreathalyerLowLevel;

    public UserBehaviorPreset BreathalyerNoneLevel;

    public UserBehaviorPreset TirednessHighLevel;
    public UserBehaviorPreset TirednessMediumLevel;

    public UserBehaviorPreset TirednessNoneLevel;
    #endregion

    #region Current preset values
    private UserBehaviorPreset CurrentTirednessPreset;
    private UserBehaviorPreset CurrentBreathalyerPreset;

    private TirednessLevel CurrentTirednessLevel;
    private BreathalyzerLevel CurrentBreathalyerLevel;

    /// <summary>
    /// Sent as the y component of _Dimensions; the blink moves it between the preset's m_EyeClose
    /// and currentEyeCloseLimit.
    /// </summary>
    private float currentEyeClose = 0.5f;
    /// <summary>
    /// Lowest eye-close value a blink reaches: 0 for HIGH and 0.35 for MEDIUM.
    /// </summary>
    private float currentEyeCloseLimit = 0.1f;
    #endregion

    /// <summary>
    /// Kept so that choosing NONE and OnDisable can stop the blink loop.
    /// </summary>
    private Coroutine coroutine;

    private IContextService contextService;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The push runs every frame only while tiredness is active, which is how the coroutine's
        // changes to currentEyeClose reach the material.
        SetTirednessPreset();
    }

    /// <summary>
    /// From this method the context is managed (load levels of tiredness and breathalyzer)
    /// </summary>
    public void Init(IContextService context, bool updateTiredness = true)
    {
        // Stored for StoreInContext, so Init must run before any UI level method.
        contextService = context;

        string breathalyerValue = string.Empty;
        string tirednessValue = string.Empty;

        //BREATHALYZER SETTINGS
        if (contextService.OriginalExerciseParameteres.TryGetValue("BREATHALYZER_LEVEL", out breathalyerValue))
        {
            // A value that matches no case leaves the preset and level as they were, and they are
            // still re-applied below.
            switch (breathalyerValue)
            {
                case "HIGH":
                    CurrentBreathalyerPreset = BreathalyerHighLevel;
                    CurrentBreathalyerLevel = BreathalyzerLevel.HIGH;
                    _breathalyerLevel = true;
                    break;
                case "MEDIUM":
                    CurrentBreathalyerPreset = BreathalyerMediumLevel;
                    CurrentBreathalyerLevel = BreathalyzerLevel.MEDIUM;
                    _breathalyerLevel = true;
                    break;
                case "LOW":
                    CurrentBreathalyerPreset = BreathalyerLowLevel;
                    CurrentBreathalyerLevel = BreathalyzerLevel.LOW;
                    _breathalyerLevel = true;
                    break;
                case "NONE":
                    CurrentBreathalyerPreset = BreathalyerNoneLevel;
                    CurrentBreathalyerLevel = BreathalyzerLevel.NONE;
                    _breathalyerLevel = false;
                    break;
            }
            ApplyBreathalyerPreset();
        }

        //TIREDNESS SETTINGS
        if (contextService.OriginalExerciseParameteres.TryGetValue("TIREDNESS_LEVEL", out tirednessValue))
        {
            // When updateTiredness is false, HIGH and MEDIUM are shown as NONE, so no blink
            // starts.
            if (updateTiredness)
            {
                switch (tirednessValue)
                {
                    case "HIGH":
                        // The None breathalyzer preset is selected only when no breathalyzer level
                        // is active, so a HIGH, MEDIUM or LOW choice made above is kept.
                        if (!_breathalyerLevel)
                        {
                            CurrentBreathalyerPreset = BreathalyerNoneLevel;
                        }
                        // A limit of 0 means each blink closes all the way down to 0.
                        currentEyeCloseLimit = 0.0f;
                        CurrentTirednessPreset = TirednessHighLevel;
                        CurrentTirednessLevel = TirednessLevel.HIGH;
                        StartTirednessCoroutine();

                        break;
                    case "MEDIUM":
                        if (!_breathalyerLevel)
                        {
                            CurrentBreathalyerPreset = BreathalyerNoneLevel;
                        }
                        currentEyeCloseLimit = 0.35f;
                        CurrentTirednessPreset = TirednessMediumLevel;
                        CurrentTirednessLevel = TirednessLevel.MEDIUM;
                        StartTirednessCoroutine();
                        break;
                    case "NONE":
                        CurrentTirednessPreset = TirednessNoneLevel;
                        CurrentTirednessLevel = TirednessLevel.NONE;
                        // Clearing the flag without stopping the coroutine lets a running blink
                        // finish; the loop then exits at its next check.
                        _tirednessLevel = false;
                        break;
                }
            }
            else
            {
                //even if the preset is HIGH or MEDIUM, we dont want the the blink effect
                CurrentTirednessLevel = TirednessLevel.NONE;
                CurrentTirednessPreset = TirednessNoneLevel;
            }

            // The eye-close value is reset to the preset's resting value before it is written to
            // the material.
            currentEyeClose = CurrentTirednessPreset.m_EyeClose;
            ApplyTirednessPreset();
        }

    }

    void ApplyBreathalyerPreset()
    {
        // Copies the preset's eight fields into the material floats whose names match the fields
        // without the m_ prefix.
        m_Mat.SetFloat("_RGBShiftFactor", CurrentBreathalyerPreset.m_RGBShiftFactor);
        m_Mat.SetFloat("_RGBShiftPower", CurrentBreathalyerPreset.m_RGBShiftPower);

        m_Mat.SetFloat("_GhostSeeRadius", CurrentBreathalyerPreset.m_GhostSeeRadius);
        m_Mat.SetFloat("_GhostSeeMix", CurrentBreathalyerPreset.m_GhostSeeMix);
        m_Mat.SetFloat("_GhostSeeAmplitude", CurrentBreathalyerPreset.m_GhostSeeAmplitude);

        m_Mat.SetFloat("_Frequency", CurrentBreathalyerPreset.m_Frequency);
        m_Mat.SetFloat("_Period", CurrentBreathalyerPreset.m_Period);
        m_Mat.SetFloat("_Amplitude", CurrentBreathalyerPreset.m_Amplitude);
    }

    void ApplyTirednessPreset()
    {
        // Only y varies: x is fixed at 0.8, and z and w are 0.
        m_Mat.SetVector("_Dimensions", new Vector4(0.8f, currentEyeClose, 0, 0));
        m_Mat.SetFloat("_RandomNumber", 1.0f);
    }

    void SetTirednessPreset()
    {
        if (_tirednessLevel)
            ApplyTirednessPreset();
    }

    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {

        // With neither effect active, the frame is copied unchanged and no temporary textures are
        // allocated.
        if (!_breathalyerLevel && !_tirednessLevel)
        {
            Graphics.Blit(src, dst);
            return;
        }

        // Covers the case where the breathalyzer is active but no tiredness preset was ever set,
        // since the pass choice below reads that preset.
        if (ObjectUtil.IsNull(CurrentTirednessPreset))
            CurrentTirednessPreset = TirednessNoneLevel;

        // Two screen-sized textures without depth are borrowed each frame and returned at the end
        // of this method.
        RenderTexture tmp = RenderTexture.GetTemporary(Screen.width, Screen.height, 0);
        RenderTexture tmp2 = RenderTexture.GetTemporary(Screen.width, Screen.height, 0);

        //src -> tmp (breathalyer)
        Graphics.Blit(src, tmp, m_Mat, 0);

        // Pass 0 always runs first. ET_Rotated then uses pass 1, and any other type uses pass 2.
        // Pass 4 blends, and m_SleepyEye adds pass 3 as the last step.
        if (CurrentTirednessPreset.m_Type == UserBehaviorPreset.EType.ET_Rotated)
        {
            if (CurrentTirednessPreset.m_SleepyEye)
            {
                Graphics.Blit(tmp, tmp2, m_Mat, 1); //tmp -> tmp2 (oval)
                Graphics.Blit(tmp2, tmp, m_Mat, 4); //tmp2 -> tmp (blend)
                Graphics.Blit(tmp, dst, m_Mat, 3); //tmp -> output (sleepy)
            }
            else
            {
                Graphics.Blit(tmp, tmp2, m_Mat, 1); //tmp -> tmp2 (oval)
                Graphics.Blit(tmp2, dst, m_Mat, 4); //tmp2 -> dst (blend)
            }
        }
        else
        {
            if (CurrentTirednessPreset.m_SleepyEye)
            {
                Graphics.Blit(tmp, tmp2, m_Mat, 2); //tmp -> tmp2 (circular)
                Graphics.Blit(tmp2, tmp, m_Mat, 4); //tmp2 -> tmp (blend)
                Graphics.Blit(tmp, dst, m_Mat, 3); //tmp -> output (sleepy)
            }
            else
            {
                Graphics.Blit(tmp, tmp2, m_Mat, 2); //tmp -> tmp2 (circular)
                Graphics.Blit(tmp2, dst, m_Mat, 4); //tmp2 -> dst (blend)
            }
        }
        RenderTexture.ReleaseTemporary(tmp);
        RenderTexture.ReleaseTemporary(tmp2);

    }

    //UI EVENTS
    internal void ApplyBreathalyerLevel(BreathalyzerLevel level)
    {
        // Uses the same mapping as Init but keyed by the enum, then records the level under the
        // key Init reads; ToString yields the same names, such as "HIGH", that Init matches.
        switch (level)
        {
            case BreathalyzerLevel.HIGH:
                CurrentBreathalyerPreset = BreathalyerHighLevel;
                CurrentBreathalyerLevel = BreathalyzerLevel.HIGH;
                _breathalyerLevel = true;
                break;
            case BreathalyzerLevel.MEDIUM:
                CurrentBreathalyerPreset = BreathalyerMediumLevel;
                CurrentBreathalyerLevel = BreathalyzerLevel.MEDIUM;
                _breathalyerLevel = true;
                break;
            case BreathalyzerLevel.LOW:
                CurrentBreathalyerPreset = BreathalyerLowLevel;
                CurrentBreathalyerLevel = BreathalyzerLevel.LOW;
                _breathalyerLevel = true;
                break;
            case BreathalyzerLevel.NONE:
                CurrentBreathalyerPreset = BreathalyerNoneLevel;
                CurrentBreathalyerLevel = BreathalyzerLevel.NONE;
                _breathalyerLevel = false;
                break;
        }
        ApplyBreathalyerPreset();
        StoreInContext("BREATHALYZER_LEVEL", level.ToString());
    }

    internal void ApplyTirednessLevel(TirednessLevel level, bool updateTiredness = true)
    {
        // With updateTiredness false, the NONE preset is shown, but the requested level is still
        // stored in the context below.
        if (updateTiredness)
        {
            switch (level)
            {
                case TirednessLevel.HIGH:
                    CurrentTirednessPreset = TirednessHighLevel;
                    CurrentTirednessLevel = TirednessLevel.HIGH;
                    currentEyeCloseLimit = 0.0f;
                    // StartTirednessCoroutine returns early if a blink loop is already running, so
                    // a switch between HIGH and MEDIUM only changes the preset and limit that the
                    // running loop reads.
                    StartTirednessCoroutine();
                    break;
                case TirednessLevel.MEDIUM:
                    CurrentTirednessPreset = TirednessMediumLevel;
                    CurrentTirednessLevel = TirednessLevel.MEDIUM;
                    currentEyeCloseLimit = 0.35f;
                    StartTirednessCoroutine();
                    break;
                case TirednessLevel.NONE:
                    CurrentTirednessPreset = TirednessNoneLevel;
                    CurrentTirednessLevel = TirednessLevel.NONE;
                    _tirednessLevel = false;
                    // Unlike Init, choosing NONE here stops the blink loop at once.
                    if (ObjectUtil.IsNotNull(coroutine))
                        StopCoroutine(coroutine);
                    break;
            }
        }
        else
        {
            //even if the preset is HIGH or MEDIUM, we dont want the the blink effect
            CurrentTirednessLevel = TirednessLevel.NONE;
            CurrentTirednessPreset = TirednessNoneLevel;
        }

        currentEyeClose = CurrentTirednessPreset.m_EyeClose;
        ApplyTirednessPreset();
        StoreInContext("TIREDNESS_LEVEL", level.ToString());
    }

    //TIREDNESS IMPLEMENTATION
    void StartTirednessCoroutine()
    {
        // Guards against a second loop; the flag stays true while the first one runs.
        if (_tirednessLevel)
            return;

        _tirednessLevel = true;
        // Started by name, as OnEnable does as well.
        coroutine = StartCoroutine("StartBlinkCoroutine");

    }

    IEnumerator StartBlinkCoroutine()
    {
        while (_tirednessLevel)
        {
            // Waits a random 4 to 7 seconds between blinks.
            yield return new WaitForSeconds(Random.Range(4f, 7f));

            // Closes by 0.0025 per frame and is clamped at the limit; for example, from 0.2 down
            // to 0 takes 80 frames. If the resting value is already at or below the limit, as with
            // 0.2 against MEDIUM's 0.35, the eye does not close.
            while (currentEyeClose > currentEyeCloseLimit)
            {
                if (currentEyeClose - 0.0025f < currentEyeCloseLimit)
                    currentEyeClose = currentEyeCloseLimit;
                else
                    currentEyeClose -= 0.0025f;

                yield return null;
            }

            //We are modifiying the value outside the camera code

            yield return new WaitForSeconds(Random.Range(0.7f, 1.4f));

            // Opens by 0.05 per frame and is clamped at the resting value, so 0 back to 0.2 takes
            // 4 frames.
            while (currentEyeClose < CurrentTirednessPreset.m_EyeClose)
            {

                if (currentEyeClose + 0.05f > CurrentTirednessPreset.m_EyeClose)
                    currentEyeClose = CurrentTirednessPreset.m_EyeClose;
                else
                    currentEyeClose += 0.05f;

                yield return null;
            }

            // Snaps to the preset's value, which also lowers it if the preset's value dropped
            // during the blink.
            currentEyeClose = CurrentTirednessPreset.m_EyeClose;
        }
    }

    void OnDisable()
    {
        // Disabling stops the coroutine, but the flag stays set so that OnEnable can restart the
        // loop.
        if (ObjectUtil.IsNotNull(coroutine))
            StopCoroutine(coroutine);
    }
    void OnEnable()
    {
        // Restarts directly instead of through StartTirednessCoroutine, whose guard would return
        // early because the flag is still true.
        if (_tirednessLevel)
        {
            coroutine = StartCoroutine("StartBlinkCoroutine");
        }
    }

    public void ApplyNextBreathalyerLevel(bool nextLevel)
    {

        if (nextLevel)
        {
            // Steps the level by one on its underlying int and applies it only if the new value is
            // a defined member, so at either end of the enum the call does nothing.
            if (System.Enum.IsDefined(typeof(BreathalyzerLevel), (BreathalyzerLevel)((int)CurrentBreathalyerLevel + 1)))
            {
                CurrentBreathalyerLevel += 1;

                ApplyBreathalyerLevel(CurrentBreathalyerLevel);
            }
        }
        else
        {
            if (System.Enum.IsDefined(typeof(BreathalyzerLevel), (BreathalyzerLevel)((int)CurrentBreathalyerLevel - 1)))
            {
                CurrentBreathalyerLevel -= 1;
                ApplyBreathalyerLevel(CurrentBreathalyerLevel);
            }
        }
    }

    public void ApplyNextTirednessLevel(bool nextLevel)
    {

        if (nextLevel)
        {
            // Steps the same way as the breathalyzer level and goes through ApplyTirednessLevel
            // with updateTiredness true, so the blink loop starts or stops as needed.
            if (System.Enum.IsDefined(typeof(TirednessLevel), (TirednessLevel)((int)CurrentTirednessLevel + 1)))
            {
                CurrentTirednessLevel += 1;

                ApplyTirednessLevel(CurrentTirednessLevel);
            }
        }
        else
        {
            if (System.Enum.IsDefined(typeof(TirednessLevel), (TirednessLevel)((int)CurrentTirednessLevel - 1)))
            {
                CurrentTirednessLevel -= 1;
                ApplyTirednessLevel(CurrentTirednessLevel);
            }
        }
    }

    void StoreInContext(string param, string value)
    {
        // The indexer adds the key or overwrites an existing value.
        contextService.ModifiedExerciseParameteres[param] = value;
    }
}
