/*
 * Edits the exercise's title, description and preview image, and keeps them in step with the
 * editor service. Construct subscribes to template-load and new-exercise events. On a load, stored
 * locution keys are resolved into text and the image is loaded; a new exercise clears the fields
 * and resets the image. SetTitle and SetDescription write the typed text back as locutions under
 * the fixed keys TitleInternVariable and DescriptionInternVariable. CheckRequiredFields saves
 * whichever fields are filled and reports empty ones in an error popup.
 */
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class GlobalExerciseParamsController : MonoBehaviour
    {
        #region Title
        [Header("Title")] 
        public TMP_InputField TitleInputField;

        public string DefaultTitleText = "Locution_1187";

        public TextMeshProUGUI TitleVariableText;
        /// <summary>
        /// Locution key that SetTitle stores the title under through AddOrModifyExerciseLocution;
        /// Awake also shows it in TitleVariableText.
        /// </summary>
        public string TitleInternVariable = "main_title";

        /// <summary>
        /// Copied to TitleInputField.characterLimit only in Awake, so changing it later has no
        /// effect on the field.
        /// </summary>
        public int TitleCharLimit = 50;
        #endregion

        #region Description
        [Header("Description")]
        public TMP_InputField DescriptionInputField;
        public string DefaultDescriptionText = "Locution_1189";

        public TextMeshProUGUI DescriptionVariableText;
        public string DescriptionInternVariable = "main_desc";

        public int DescriptionCharLimit = 600;
        #endregion

        #region Time Limit
        [Header("Time Limit")] 
        public TimerController Timer;
        #endregion

        #region Profile Image
        [Header("Profile Image")]
        public Image PreviewImage;
        public GameObject PreviewImagePlaceholder; 
        #endregion

        #region Required Fields Popup
        [Header("Required Fields Popup")] [SerializeField]
        private TMRuntimeDialog runtimeDialog = null;
        [SerializeField]
        private string popupTitle = "hud_not_available_title";
        [SerializeField]
        private string popupSubtitle = "locution_1586";
        #endregion

        private ITrainingManagerEditorGlobalService _itmGlobalService;
        /// <summary>
        /// The same injected object cast to its concrete type, used for members the interface
        /// lacks; the cast gives null if another implementation is injected.
        /// </summary>
        private TrainingManagerEditorGlobalService _tmGlobalService;
        private ILocalizationService _localization;

        private void Awake()
        {
            Assert.IsNotNull(TitleInputField);
            Assert.IsNotNull(DescriptionInputField);
            TitleVariableText.text = TitleInternVariable;
            TitleInputField.characterLimit = TitleCharLimit;
            DescriptionVariableText.text = DescriptionInternVariable;
            DescriptionInputField.characterLimit = DescriptionCharLimit;
        }

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tgc, ILocalizationService loc)
        {
            _localization = loc;
            _itmGlobalService = tgc;
            _itmGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
            _itmGlobalService.OnNewExercise += HandleOnNewExercise;
            _tmGlobalService = _itmGlobalService as TrainingManagerEditorGlobalService;
        }

        /// <summary>
        /// Both the template-load and the new-exercise handlers are removed here.
        /// </summary>
        private void OnDestroy()
        {
            _itmGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
            _itmGlobalService.OnNewExercise -= HandleOnNewExercise;
        }

        private void HandleOnNewExercise()
        {
            // A new exercise points Title and Description at the fixed locution keys. SetTitle and
            // SetDescription then store the cleared fields under those keys as empty text.
            _tmGlobalService.Title = TitleInternVariable;
            _tmGlobalService.Description = DescriptionInternVariable;

            TitleInputField.text = string.Empty;
            DescriptionInputField.text = string.Empty;
            SetTitle();
            SetDescription();

            // The image is reset to the placeholder state, the same as the first step of
            // LoadImage.
            PreviewImage.sprite = null;
            PreviewImage.gameObject.SetActive(false);
            PreviewImagePlaceholder.SetActive(true);
            Timer.CheckToggle();
        }

        private void HandleOnLoadExerciseTemplateSuccess()
        {
            if (ObjectUtil.IsNull(_itmGlobalService.Exercise)) return;

            // A non-empty Title is a locution key: the input shows its resolved text and the
            // service keeps its alias. If the key does not resolve, both the field and the service
            // title are left unchanged.
            if (_itmGlobalService.Exercise.Title != null && _itmGlobalService.Exercise.Title != string.Empty)
            {
                TMText titleText = _tmGlobalService.GetLocution(_itmGlobalService.Exercise.Title);

                if (ObjectUtil.IsNotNull(titleText))
                {
                    _tmGlobalService.Title = titleText.Alias;
                    TitleInputField.text = titleText.Text;
                }
            }
            else
            {
                TitleInputField.text = string.Empty;
            }

            if (_itmGlobalService.Exercise.Description != null && _itmGlobalService.Exercise.Description != string.Empty)
            {
                TMText descriptionText = _tmGlobalService.GetLocution(_itmGlobalService.Exercise.Description);
                if (ObjectUtil.IsNotNull(descriptionText))
                {
                    _tmGlobalService.Description = descriptionText.Alias;
                    DescriptionInputField.text = descriptionText.Text;
                }
            }
            else
            {
                DescriptionInputField.text = string.Empty;
            }

            // Runs after both fields are set. The image load comes last because it finishes later,
            // in a coroutine.
            Timer.CheckToggle();

            LoadImage();
        }

        public void SetTitle()
        {
            // Whitespace is trimmed first, then trailing dots and spaces, so "  Night drive... "
            // becomes "Night drive..." and then "Night drive". The trimmed text is written back,
            // so the field shows what is stored.
            TitleInputField.text = TitleInputField.text.Trim();
            TitleInputField.text = TitleInputField.text.TrimEnd('.', ' ');
            _tmGlobalService.AddOrModifyExerciseLocution(TitleInternVariable, TitleInputField.text);
        }

        public void SetDescription()
        {
            // Unlike the title, description text is stored as typed, without trimming.
            _tmGlobalService.AddOrModifyExerciseLocution(DescriptionInternVariable, DescriptionInputField.text);
        }

        public void LoadImage()
        {
            // The placeholder is shown first, so an old image does not stay on screen while the
            // new one loads or when the service returns no path.
            PreviewImage.sprite = null;
            PreviewImage.gameObject.SetActive(false);
            PreviewImagePlaceholder.SetActive(true);
            string imageFilepath = _tmGlobalService.GetImagePath();
            if (imageFilepath != null)
            {
                string path = "file://" + imageFilepath;
                StartCoroutine(LoadPreviewImage(path));
            }
        }

        private IEnumerator LoadPreviewImage(string path)
        {
            {
                // The request is yielded on, so the texture is read only after it has finished
                // loading.
                WWW www = new WWW(path);
                yield return www;
                // The sprite covers the whole texture, with its pivot at the centre (0.5, 0.5).
                PreviewImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(.5f, .5f));
                PreviewImage.gameObject.SetActive(true);
                PreviewImagePlaceholder.SetActive(false);
            }
        }

        /// <summary>
        /// Returns true when both fields contain text. Non-empty fields are saved along the way,
        /// title first. Only a literal empty string counts as missing.
        /// </summary>
        public bool CheckRequiredFields()
        {
            List<string> missingFields = new List<string>();

            if (TitleInputField.text == string.Empty)
                missingFields.Add(_tmGlobalService.Localization.Get("Locution_1186"));
            else
            {
                SetTitle();
            }

            if (DescriptionInputField.text == string.Empty)
                missingFields.Add(_tmGlobalService.Localization.Get("Locution_1188"));
            else
            {
                SetDescription();
            }

            if (missingFields.Count > 0)
            {
                // Missing field names follow the localized subtitle, joined by commas and ended
                // with a full stop. With both missing, the text is the subtitle, the title name, a
                // comma, the description name and ".".
                string warningText = _tmGlobalService.Localization.Get(popupSubtitle) + " ";
                for (int i = 0; i < missingFields.Count; i++)
                {
                    if (i == missingFields.Count - 1) warningText += missingFields[i] + ".";
                    else warningText += missingFields[i] + ", ";
                }

                ShowPopup(warningText);
                return false;
            }
            else return true;
        }

        private void ShowPopup(string warningText)
        {
            // The dialog's own error colour and sprite are passed, and the third text argument is
            // left empty.
            runtimeDialog.ShowPopup(popupTitle, warningText, "",runtimeDialog.ErrorColor, runtimeDialog.ErrorSprite);
        }
    }
}
