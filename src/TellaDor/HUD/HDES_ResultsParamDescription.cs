/*
 * Holds references for a result parameter's description panel: its root object, row header, scene
 * and exercise time texts, parameter title, description, two sprites, and efficiency and security
 * error images and texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ResultsParamDescription : AbstractHComponentDescriptor
    {

        public GameObject DescriptionRoot;
        public Text DescriptionRowHeaderLabel;
        public Text DescriptionsRowSceneText;
        public Text DescriptionsRowExerciseTimeText;
        public Text ParamTitle;
        public Text ParamDescription;
        public Image ParamSprite;
        public Image ParamMiniSprite;
        public Image EfficiencyErrorImage;
        public Image SecurityErrorImage;
        public Text EfficiencyErrorText;
        public Text SecurityErrorText;
    }
}
