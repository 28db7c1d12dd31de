/*
 * A route edit panel with only a loop-type setting. SetRepetitions writes the value to RouteEditor
 * and calls NotifyRouteModified, and UpdatePanelValues has nothing to refresh.
 */
using UnityEngine;

#pragma warning disable 0108

namespace TrainingManager
{
    public class UserRoutePanelController : EditRoutePanelController
    {
        [SerializeField]
        private GameObject repetitionsPanel = null;
        public void SetRepetitions(int mode)
        {
            RouteEditor.LoopType = mode;
            NotifyRouteModified();
        }
        protected override void UpdatePanelValues()
        {
            
        }
      
        /// <summary>
        /// Uses the traffic panel's placement rule, but the repetitions panel height is also
        /// subtracted, so the move happens sooner. For example, 150 - 100 - 80 = -30 triggers it.
        /// </summary>
        protected override void CalculatePanelPositions()
        {
            repetitionsPanel.transform.localPosition = RepositionMainAndPropertiesPanels();
            Vector3 propertiesPosition = propertiesPanel.transform.position;
            Vector3 propertiesLocalPosition = propertiesPanel.transform.localPosition;
            Rect propertiesSize = (propertiesPanel.transform as RectTransform).rect;
            Rect repetitionsSize = (repetitionsPanel.transform as RectTransform).rect;
            if (propertiesPosition.y - propertiesLocalPosition.y - propertiesSize.height - repetitionsSize.height < 0)
            {
                propertiesLocalPosition.y = propertiesSize.height - buttonSizeOffset;
            }
            propertiesPanel.transform.localPosition = propertiesLocalPosition;
           
        }



    }
}
