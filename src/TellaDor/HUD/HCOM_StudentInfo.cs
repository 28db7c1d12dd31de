/*
 * Fills the student information panel with the current student's name, age, gender, identifiers,
 * token count and photo, and can shift the panel and toggle its background from HUDInfoScreenData.
 * ShowComponent positions the panel relative to the position recorded when it was first
 * positioned, then calls PopulateComponent with the context's current student.
 */
using System;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
public class HCOM_StudentInfo : AbstractHComponent
{
        #region VARIABLES

        [Inject]
        private TellaDor.Services.IContextService _context;

        protected HDES_StudentInfo studentInfoDescriptor;

        /// <summary>
        /// Panel position recorded on the first positioned show; null until then.
        /// </summary>
        private Vector3? baseLocalPosition;

        #endregion

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            studentInfoDescriptor = (HDES_StudentInfo)descriptor;
        }

        public override void ShowComponent(object screenData)
        {
            // Input that is not HUDInfoScreenData skips positioning and the background toggle but
            // still populates the fields.
            HUDInfoScreenData componentScreenData = screenData as HUDInfoScreenData;
            if (componentScreenData != null)
            {
                // The offset is applied to the position the panel had when first shown, kept by
                // the first component on it, so showing it more than once does not keep moving it.
                if (!baseLocalPosition.HasValue)
                    baseLocalPosition = GetComponent<HCOM_StudentInfo>().baseLocalPosition ?? gameObject.GetComponent<RectTransform>().localPosition;
                // A recorded position of (100, 0, 0) and an offset of (0, -20, 0) place the panel
                // at (100, -20, 0) on every show.
                Vector3 newPos = baseLocalPosition.Value + componentScreenData.position;
                gameObject.GetComponent<RectTransform>().localPosition = newPos;
                studentInfoDescriptor.background.gameObject.SetActive(componentScreenData.background);
            }

            PopulateComponent(_context.CurrentStudent);
        }

        /// <summary>
        /// A null student leaves every field as it was.
        /// </summary>
        public void PopulateComponent(IStudent studentInfo)
        {
            if (studentInfo != null)
            {
                // The name menu_guest is a localization key and is shown translated, while any
                // other name is shown as stored. Gender 0 maps to male, any other value to female.
                studentInfoDescriptor.studentName.text = studentInfo.Name.Equals("menu_guest") ? Localization.Get(studentInfo.Name) : studentInfo.Name;
                studentInfoDescriptor.age.text = studentInfo.Age.ToString();
                studentInfoDescriptor.gender.text = Localization.Get(studentInfo.Gender == 0 ? "menu_male" : "menu_female");

                string tokens = _context.GetVariableValue<string>("Tokens");
                // Tokens are shown only when the variable is a non-negative integer; null, empty
                // or negative values such as -1 hide the token object, and non-numeric text makes
                // int.Parse throw.
                if(tokens != null && tokens != "" && !(int.Parse(tokens) < 0)) 
                    studentInfoDescriptor.ppuTokens.text = tokens;
                else
                    studentInfoDescriptor.ppuGO.SetActive(false);

                // The identifier field prefers CIP, then Email, then a dash.
                if (studentInfo.CIP != null && !string.IsNullOrEmpty(studentInfo.CIP))
                    studentInfoDescriptor.CIP.text = studentInfo.CIP;
                else if (studentInfo.Email != null && !string.IsNullOrEmpty(studentInfo.Email))
                    studentInfoDescriptor.CIP.text = studentInfo.Email;
                else
                    studentInfoDescriptor.CIP.text = "-";

                if (studentInfo.CPF != null && !string.IsNullOrEmpty(studentInfo.CPF))
                    studentInfoDescriptor.CS.text = studentInfo.CPF;
                else
                    studentInfoDescriptor.CS.text = "-";

                if (studentInfo.ZIP != null && !studentInfo.ZIP.Equals(""))                    
                    studentInfoDescriptor.zip.text = studentInfo.ZIP;
                else
                    studentInfoDescriptor.zip.text = "-";

                // Image Texture 
                Texture2D texture;
                // The base64 photo is decoded only when no texture is cached; LoadImage resizes
                // the 0x0 texture to the image, and the result is stored on the student so later
                // shows reuse it.
                if (studentInfo.PhotoTexture == null && !string.IsNullOrEmpty(studentInfo.Photo))
                {
                    texture = new Texture2D(0, 0);
                    byte[] profileBytes = Convert.FromBase64String(studentInfo.Photo);
                    ImageConversion.LoadImage(texture, profileBytes);
                    studentInfo.PhotoTexture = texture;
                }

                texture = studentInfo.PhotoTexture;
                if (texture != null)
                {
                    // The sprite covers the whole texture, with its pivot at the centre.
                    studentInfoDescriptor.texturePhoto.overrideSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
        }

        void OnDestroy()
        {
            // Clears the override sprite so the panel no longer holds the student's texture.
            studentInfoDescriptor.texturePhoto.overrideSprite = null;
        }     
    }
}
