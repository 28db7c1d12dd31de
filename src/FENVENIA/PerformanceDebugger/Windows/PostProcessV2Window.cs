/*
 * Builds an IMGUI debug panel that edits, at runtime, the post-processing profiles used by every
 * PostProcessVolume in the loaded scenes, and the intensity of their reflection probes. Refresh
 * gathers the volumes, their shared profiles and the probes into fields. Each frame PrintWindow
 * reads those fields and draws one collapsible section per effect type. Every control writes
 * straight back into the profile object it shows, so changes appear live. Nothing is drawn from
 * stale state until Refresh runs again, either from DoStart or from the Refresh button.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class PostProcessV2Window : BaseWindow
    {
        /// <summary>
        /// Injected by Zenject; only used to switch post-processing on or off from the button in
        /// PrintPostprocessEnabled.
        /// </summary>
        [Inject] private IEnvironmentService _environmentService;
        
        private Vector2 _scroll;
        
        /// <summary>
        /// Stays null until the first Refresh; PrintWindow treats that null as the error state.
        /// </summary>
        private PostProcessVolume[] _volume;
        /// <summary>
        /// Holds only non-null profiles, so its indices do not line up with _volume.
        /// </summary>
        private PostProcessProfile[] _profiles;

        /// <summary>
        /// Local flag shown by the toggle; it starts false whatever the scene's real state is, and
        /// only the button changes it.
        /// </summary>
        private bool _postProcessEnabled;
        
        /// <summary>
        /// Per-section expanded flags, kept across frames so a section stays open until its button
        /// is pressed again.
        /// </summary>
        private bool
            printAmbientOcc,
            printBloom,
            _printColorGrading,
            _printScreenSpaceReflection,
            _printDepthOfField,
            _printMotionBlur,
            _printReflections;
        /// <summary>
        /// Pending probe intensity, applied to the probes only when Apply is pressed.
        /// </summary>
        private float _intensity;
        private List<ReflectionProbe> _reflections;

        /// <summary>
        /// Starts with all sections collapsed, an intensity of 0.5 and an empty probe list, so
        /// Apply does nothing before the first Refresh.
        /// </summary>
        public PostProcessV2Window()
        {
            _scroll = Vector3.zero;
            printAmbientOcc = false;
            printBloom = false;
            _intensity = 0.5f;
            _reflections = new List<ReflectionProbe>();
        }

        /// <summary>
        /// Fixed 350 by 450 size handed to the base window.
        /// </summary>
        protected override Vector2 WindowSize()
        {
            return new Vector2(350, 450);
        }

        protected override void DoStart()
        {
            Refresh();
        }

        /// <summary>
        /// Draws the whole window each GUI pass; the Begin and End layout calls in every helper
        /// must stay paired, because IMGUI needs the same layout in each pass of a frame.
        /// </summary>
        protected override void PrintWindow()
        {
            // Both arrays are set together by Refresh, so this only holds before Refresh has run;
            // after that they may be empty but are never null.
            if (_volume == null || _profiles == null)
            {
                PrintError();
                PrintRefresh();
                return;
            }

            PrintPostprocessEnabled();
            
            // Only the effect sections scroll; the enable row above and the Refresh button below
            // stay fixed.
            _scroll = GUILayout.BeginScrollView(_scroll);

            PrintAmbientOcc();
            PrintBloom();
            PrintColorGrading();
            PrintScreenSpaceReflection();
            PrintDepthOfField();
            PrintMotionBlur();
            PrintReflectionIntensity();
            
            GUILayout.EndScrollView();

            PrintRefresh();
        }

        private void PrintRefresh()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Refresh")) Refresh();
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Rescans the scenes; objects created or removed later are not picked up until this runs
        /// again.
        /// </summary>
        private void Refresh()
        {
            _volume = FindObjectsOfType<PostProcessVolume>();

            // Reads sharedProfile, so edits reach the profile asset and every volume that uses it,
            // not a per-volume copy.
            _profiles = new PostProcessProfile[_volume.Length];
            for (var i = 0; i < _volume.Length; i++)
            {
                _profiles[i] = _volume[i].sharedProfile;
            }
            // Volumes with no profile are dropped here; if two volumes share one profile it is
            // kept twice, and each section then draws two boxes that edit the same object.
            _profiles = _profiles.Where(p => p != null).ToArray();

            _reflections = FindObjectsOfType<ReflectionProbe>().ToList();
        }

        /// <summary>
        /// The toggle's return value is ignored, so clicking it changes nothing; only the button
        /// flips the flag and passes the new value to the environment service.
        /// </summary>
        private void PrintPostprocessEnabled()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Toggle(_postProcessEnabled, "Enabled PostProcessing");
            if (GUILayout.Button("Change PostProcessing"))
            {
                _postProcessEnabled = !_postProcessEnabled;
                _environmentService.SetActiveBridgeManager(_postProcessEnabled);
            }
            GUILayout.EndHorizontal();
        }
        
        /// <summary>
        /// Draws Ambient Occlusion controls for each profile that holds that effect.
        /// </summary>
        private void PrintAmbientOcc()
        {
            if (GUILayout.Button("Ambient Occlusion")) printAmbientOcc = !printAmbientOcc;

            if (!printAmbientOcc) return;

            foreach (var profile in _profiles)
            {
                // TryGetSettings returns false when the profile has no such effect, and that
                // profile gets no box.
                if (!profile.TryGetSettings(out AmbientOcclusion ambientOcc))
                {
                    continue;
                }

                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.Label(profile.name);

                GUILayout.BeginHorizontal();
                // Assigning the toggle's return value back is what makes a click change the
                // effect's enabled parameter.
                ambientOcc.enabled.value = GUILayout.Toggle(ambientOcc.enabled.value, "Enabled");
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Intensity");
                // The slider keeps the value within 0 to 4 when dragged.
                ambientOcc.intensity.value = GUILayout.HorizontalSlider(ambientOcc.intensity.value, 0, 4);
                // The text field shows the slider's result rounded to two decimals, for example
                // 1.234 as "1.23" and 0.5 as ".5", since "#" forces no leading digit; ParseField's
                // result then becomes the stored value.
                ambientOcc.intensity.value = ParseField(GUILayout.TextField(ambientOcc.intensity.value.ToString("#.##")), ambientOcc.intensity.value);
                GUILayout.EndHorizontal();
                
                GUILayout.BeginHorizontal();
                GUILayout.Label("Thickness Modifier");
                ambientOcc.thicknessModifier.value = GUILayout.HorizontalSlider(ambientOcc.thicknessModifier.value, 1, 10);
                ambientOcc.thicknessModifier.value = ParseField(GUILayout.TextField(ambientOcc.thicknessModifier.value.ToString("#.##")), ambientOcc.thicknessModifier.value);
                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
            }
        }

        /// <summary>
        /// Bloom uses GUIFloatFieldHelper, which draws each label and value control in one call
        /// instead of the separate label, slider and text field used elsewhere.
        /// </summary>
        private void PrintBloom()
        {
            if (GUILayout.Button("Bloom")) printBloom = !printBloom;

            if (!printBloom) return;

            foreach (var profile in _profiles)
            {
                if (!profile.TryGetSettings(out Bloom bloom))
                {
                    continue;
                }

                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.Label(profile.name);

                GUILayout.BeginHorizontal();
                bloom.enabled.value = GUILayout.Toggle(bloom.enabled.value, "Enabled");
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                bloom.intensity.value = GUIFloatFieldHelper.FloatSliderField(new GUIContent("Intenstiy"), bloom.intensity.value, 0, 10);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                bloom.threshold.value = GUIFloatFieldHelper.FloatSliderField(new GUIContent("Threshold"), bloom.threshold.value, 0, 10);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                bloom.softKnee.value = GUIFloatFieldHelper.FloatSliderField(new GUIContent("SoftKnee"), bloom.softKnee.value, 0, 1);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                // Clamp is the only Bloom value given no slider range.
                bloom.clamp.value = GUIFloatFieldHelper.FloatField(new GUIContent("Clamp"), bloom.clamp.value);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                bloom.diffusion.value = GUIFloatFieldHelper.FloatSliderField(new GUIContent("Diffusion"), bloom.diffusion.value, 1, 10);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                bloom.anamorphicRatio.value = GUIFloatFieldHelper.FloatSliderField(new GUIContent("AnamorphicRatio"), bloom.anamorphicRatio.value, -1, 1);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                bloom.fastMode.value = GUILayout.Toggle(bloom.fastMode.value, "FastMode");
                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
            }
        }
        
        /// <summary>
        /// Color Grading temperature, saturation and contrast each span -100 to 100 on the slider,
        /// and post-exposure spans -5 to 5 EV.
        /// </summary>
        private void PrintColorGrading()
        {
            if (GUILayout.Button("Color Grading")) _printColorGrading = !_printColorGrading;
            if (!_printColorGrading) return;

            foreach (var profile in _profiles)
            {
                if (!profile.TryGetSettings(out ColorGrading colorGrading))
                {
                    continue;
                }

                // An exception while drawing one profile's controls is caught here, and the loop
                // goes on to the next profile.
                try
                {
                    GUILayout.BeginVertical(GUI.skin.box);
                    GUILayout.Label(profile.name);
                    
                    GUILayout.BeginHorizontal();
                    colorGrading.enabled.value = GUILayout.Toggle(colorGrading.enabled.value, "Enabled");
                    GUILayout.EndHorizontal();
                
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Temperature");
                    colorGrading.temperature.value = GUILayout.HorizontalSlider(colorGrading.temperature.value, -100, 100);
                    colorGrading.temperature.value = ParseField(GUILayout.TextField(colorGrading.temperature.value.ToString("#.##")), colorGrading.temperature.value);
                    GUILayout.EndHorizontal();
                    
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Post-exposure (EV)");
                    colorGrading.postExposure.value = GUILayout.HorizontalSlider(colorGrading.postExposure.value, -5, 5);
                    colorGrading.postExposure.value = ParseField(GUILayout.TextField(colorGrading.postExposure.value.ToString("#.##")), colorGrading.postExposure.value);
                    GUILayout.EndHorizontal();

                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Saturation");
                    colorGrading.saturation.value = GUILayout.HorizontalSlider(colorGrading.saturation.value, -100, 100);
                    colorGrading.saturation.value = ParseField(GUILayout.TextField(colorGrading.saturation.value.ToString("#.##")), colorGrading.saturation.value);
                    GUILayout.EndHorizontal();
                    
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Contrast");
                    colorGrading.contrast.value = GUILayout.HorizontalSlider(colorGrading.contrast.value, -100, 100);
                    colorGrading.contrast.value = ParseField(GUILayout.TextField(colorGrading.contrast.value.ToString("#.##")), colorGrading.contrast.value);
                    GUILayout.EndHorizontal();

                    GUILayout.EndVertical();
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Screen Space Reflections, Depth Of Field and Motion Blur offer only their enabled
        /// toggle.
        /// </summary>
        private void PrintScreenSpaceReflection()
        {
            if (GUILayout.Button("Screen Space Reflection")) _printScreenSpaceReflection = !_printScreenSpaceReflection;
            if (!_printScreenSpaceReflection) return;

            foreach (var profile in _profiles)
            {
                if (!profile.TryGetSettings(out ScreenSpaceReflections screenSpaceReflection))
                {
                    continue;
                }

                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.Label(profile.name);

                GUILayout.BeginHorizontal();
                screenSpaceReflection.enabled.value = GUILayout.Toggle(screenSpaceReflection.enabled.value, "Enabled");
                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
            }
        }
        
        private void PrintDepthOfField()
        {
            if (GUILayout.Button("Depth Of Field")) _printDepthOfField = !_printDepthOfField;
            if (!_printDepthOfField) return;

            foreach (var profile in _profiles)
            {
                if (!profile.TryGetSettings(out DepthOfField depthOfField))
                {
                    continue;
                }

                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.Label(profile.name);

                GUILayout.BeginHorizontal();
                depthOfField.enabled.value = GUILayout.Toggle(depthOfField.enabled.value, "Enabled");
                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
            }
        }
        
        private void PrintMotionBlur()
        {
            if (GUILayout.Button("Motion Blur")) _printMotionBlur = !_printMotionBlur;
            if (!_printMotionBlur) return;

            foreach (var profile in _profiles)
            {
                if (!profile.TryGetSettings(out MotionBlur motionBlur))
                {
                    continue;
                }

                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.Label(profile.name);

                GUILayout.BeginHorizontal();
                motionBlur.enabled.value = GUILayout.Toggle(motionBlur.enabled.value, "Enabled");
                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
            }
        }
        
        /// <summary>
        /// Unlike the other sections, this one works on reflection probes, not on profiles, and
        /// needs no profile to draw.
        /// </summary>
        private void PrintReflectionIntensity()
        {
            if (GUILayout.Button("Reflection Probe Intensity")) _printReflections = !_printReflections;
            if (!_printReflections) return;
            
            GUILayout.BeginHorizontal();
            GUILayout.Label("Intensity");
            // The slider spans 0 to 2; the same slider and text-field pair as in the profile
            // sections sets the pending value.
            _intensity = GUILayout.HorizontalSlider(_intensity, 0, 2);
            _intensity = ParseField(GUILayout.TextField(_intensity.ToString("#.##")), _intensity);
            // Writes the pending intensity to every probe in the list from the last Refresh, for
            // example 0.5 to all of them if nothing was moved.
            if (GUILayout.Button("Apply"))
            {
                foreach (var probe in _reflections)
                {
                    probe.intensity = _intensity;
                }
            }
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Shown in place of all sections while the arrays are still null, with the Refresh button
        /// drawn under it so a scan can be started.
        /// </summary>
        private void PrintError()
        {
            GUILayout.BeginVertical();

            GUILayout.BeginHorizontal();
            GUILayout.Label($"Profile not found!");
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
        }
    }
}
