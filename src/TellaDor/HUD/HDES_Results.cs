/*
 * Holds references for the results screen: titles, two menu levels with their grids, accept and
 * back controls, a time bar and four images for minute and second digits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Results : AbstractHComponentDescriptor
    {
        public Text SubtittleText;
        public Text TittleText;
        public VerticalLayoutGroup GridLevel1;
        public VerticalLayoutGroup GridLevel2;
        public GameObject MenuLevel1;
        public GameObject MenuLevel2;
        public Selectable AcceptButton;
        public Selectable BackButton;
        public Image TimeBar;
        public Image TenMinute;
        public Image UnitMinute;
        public Image TenSecond;
        public Image UnitSecond;
    }
}
