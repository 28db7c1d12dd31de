/*
 * Shows indication messages as localized text with an optional sprite or sprite animation, then
 * hides the body by setting its alpha to zero after a delay. The atlas is requested at injection
 * time and replaced by the ready callback. Until the atlas is available, icon assignments are
 * skipped and animations stop. Each new message stops the previous animation and hide coroutines,
 * makes the body visible, and schedules HideAt. An animation keeps cycling until HideMessage sets
 * the alpha to zero.
 */
using System;
using UnityEngine;
using System.Collections;
using Zenject;
using System.Collections.Generic;

namespace TellaDor.HUD
{
    /// <summary>
    /// Description: It shows the indication text and icon
    /// 
    /// Composition: It is based on a message
    /// </summary>
    public class HCOM_IG_IndicationsPanel : AbstractHComponentWithMessagingSupport
    {
        UnityEngine.U2D.SpriteAtlas atlas;

        protected HDES_IG_IndicationsPanel indicationsDescriptor;
        protected IEnumerator animRoutine, hideRoutine;

        [Inject]
        public void PostInject()
        {
            // Keeps whatever GetSpriteAtlas returns; HandleOnAtlasReady later overwrites atlas
            // with the loaded object.
            atlas = _guiService.GetSpriteAtlas("HUD_IG_Atlas.spriteatlas", HandleOnAtlasReady);
        }

        private void HandleOnAtlasReady(UnityEngine.Object commonAtlas)
        {
           // A hard cast, so an object of another type throws InvalidCastException.
           atlas = (UnityEngine.U2D.SpriteAtlas)commonAtlas;
        }

        public override void ShowComponent(object screenData)
        {

        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            indicationsDescriptor = (HDES_IG_IndicationsPanel)descriptor;

            SetInitialValues();
        }

        public override void ShowMessage(IHUDMessage message)
        {
            if (message is IndicationMessageData)
            {
                // Stopping both routines first prevents an earlier HideAt from hiding this message
                // too soon, and an earlier animation from overwriting the new icon.
                if (animRoutine != null) StopCoroutine(animRoutine);
                if (hideRoutine != null) StopCoroutine(hideRoutine);

                // A null message text leaves the previous text on screen.
                if (message.message != null) indicationsDescriptor.indicationText.text = Localization.Get(message.message);

                indicationsDescriptor.indicationBody.alpha = 1;

                // A hideAt of zero or less, such as the -1 used by OnPlayAnimPassengers, falls
                // back to 300 seconds.
                if (message.hideAt > 0)
                {
                    hideRoutine = HideAt(message.hideAt);
                    StartCoroutine(hideRoutine);
                }
                else
                {
                    hideRoutine = HideAt(300f);
                    StartCoroutine(hideRoutine);
                }
                
                ProcessIcon(message.icon);
            }
        }

        public override void HideMessage()
        {
            indicationsDescriptor.indicationBody.alpha = 0;
        }

        protected void ProcessIcon(string icon)
        {
            // An empty icon returns before the image is activated, so the previous sprite and
            // image state stay unchanged.
            if (string.IsNullOrEmpty(icon))
            {
                return;
            }
            indicationsDescriptor.indicationImage.gameObject.SetActive(true);

            // Three icon forms are handled. "anim:" names an animation definition from the GUI
            // service, while "icon:" and a bare name both look up a sprite by name in the atlas.
            // Replace removes every occurrence of the prefix, so "anim:IG_A95" gives "IG_A95".
            if (icon.StartsWith("anim:"))
            {
                var animName = icon.Replace("anim:", "");
                IAnimDefinition animDef = _guiService.GetAnimationDefinition(animName);
                if (animDef != null)
                {
                    animRoutine = StartAnimation(animDef);
                    StartCoroutine(animRoutine);
                }
                else
                {
                    Debug.Log("No esta definida la animacion " + animName + " en el fichero GUIManagerConfig");
                }
            }
            else if (icon.StartsWith ("icon:"))
            {
                if (atlas !=null)
                    indicationsDescriptor.indicationImage.sprite = atlas.GetSprite (icon.Replace ("icon:", ""));
            }
            else
            {
                if (atlas !=null)
                    indicationsDescriptor.indicationImage.sprite = atlas.GetSprite(icon);
            }
        }

        private IEnumerator StartAnimation(IAnimDefinition animDef)
        {
            string iconpref = animDef.spritePrefix;
            int minVal = animDef.minValue;
            int maxVal = animDef.maxValue;
            float interval = animDef.frameSeconds;

            // The frames cover minValue through maxValue inclusive, so 3..6 gives [3,4,5,6].
            int[] frames = new int[maxVal - minVal + 1];
            for (int i = 0, j = minVal; i < frames.Length; i++, j++)
            {
                frames[i] = j;
            }


            // frameCounter is an index into frames and starts at the first frame.
            int frameCounter = 0;
            // The loop runs while the body is visible, and HideMessage ends it at the next check
            // after the current wait. Each sprite name is the prefix plus the frame number, for
            // example prefix + "3".
            while (indicationsDescriptor.indicationBody.alpha != 0)
            {
                if (atlas == null)
                {
                    break;
                }
                indicationsDescriptor.indicationImage.sprite = atlas.GetSprite(iconpref + frames[frameCounter].ToString ());
                yield return new WaitForSeconds(interval);
                // The counter wraps back to the first frame after the last one, so the animation
                // loops.
                frameCounter = (frameCounter + 1) % frames.Length;
            }
        }

        private IEnumerator HideAt(float hideAt)
        {
            // WaitForSeconds uses Unity's scaled time, so pausing timeScale also delays the hide.
            yield return new WaitForSeconds(hideAt);
            HideMessage();
        }

        void SetInitialValues()
        {
            indicationsDescriptor.indicationBody.alpha = 0;
        }


        private void OnPlayAnimPassengers()
        {
            // A hide time of -1 makes this message use the 300-second fallback.
            ShowMessage(new IndicationMessageData("hud_ig_animPassengers", "anim:IG_A95", "HUD_InGameAtlas", -1));
        }
    }
}
