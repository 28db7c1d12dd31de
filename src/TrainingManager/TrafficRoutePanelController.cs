/*
 * Drives the edit panel for a traffic route. It writes name, entity mode, loop type, frequency and
 * speed from its widgets into the inherited RouteEditor and reads them back in UpdatePanelValues.
 * The entity mode picks which of two repeat panels is current and whether the frequency field is
 * editable. SetEntityMode or ShowPropertiesPanel must pick that panel before SetRepetitions uses
 * it. Button captions come from the injected localization service, keyed on RouteEditor.Amount and
 * LoopType.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
namespace TrainingManager
{
    public class TrafficRoutePanelController : EditRoutePanelController
    {
        [SerializeField]
        private GameObject oneEntityRepeatPanel = null;
        [SerializeField]
        private GameObject manyEntitiesRepeatPanel = null;
        [SerializeField]
        private GameObject quantityPanel = null;
        [SerializeField]
        private Toggle collisionableToggle = null;
        [SerializeField]
        private TMP_InputField frequencyInputField = null;
        [SerializeField]
        private TMP_InputField speedInputField = null;
        [SerializeField]
        private TMP_InputField nameInputField = null;
        [SerializeField]
        private TextMeshProUGUI quantityButtonText = null;
        /// <summary>
        /// True for mode 1 in SetEntityMode, or for any Amount above zero in UpdatePanelValues.
        /// </summary>
        private bool manyEntities;
        /// <summary>
        /// Null until SetEntityMode or ShowPropertiesPanel runs. SetRepetitions needs it set, while
        /// ShowRepeatPanel allows null.
        /// </summary>
        private GameObject currentRepeatPanel;
        [Inject]
        private TellaDor.Services.ILocalizationService localization = null;
        public void SetName()
        {
            SetName(nameInputField.text);
        }
        private void SetName(string name)
        {
            RouteEditor.Name = name;
        }
        /// <summary>
        /// Closes the repeat panel, stores the loop type and refreshes the caption. Values 0 and 1
        /// have their own text, and any other value shares a third.
        /// </summary>
        public void SetRepetitions(int mode)
        {
            currentRepeatPanel.SetActive(false);

            RouteEditor.LoopType = mode;

            repetitionsButtonText.text = GetRepetitionsButtonText();
        }
        /// <summary>
        /// Mode 0 means one entity and 1 means several. Any other value leaves the flag and panel
        /// as they were but still writes Amount, so a non-zero value shows the several-entities
        /// caption.
        /// </summary>
        public void SetEntityMode(int mode)
        {
            switch (mode)
            {
                case 0:
                    manyEntities = false;
                    currentRepeatPanel = oneEntityRepeatPanel;
                    break;
                case 1:
                    manyEntities = true;
                    currentRepeatPanel = manyEntitiesRepeatPanel;
                    break;
            }

            RouteEditor.Amount = mode;

            frequencyInputField.interactable = manyEntities;

            quantityButtonText.text = GetQuantityButtonText();
        }
        /// <summary>
        /// int.Parse throws FormatException for empty or non-numeric text and OverflowException
        /// outside the int range.
        /// </summary>
        public void SetFrenquency()
        {
            SetFrequency(int.Parse(frequencyInputField.text));
        }
        private void SetFrequency(int value)
        {
            RouteEditor.Frecuency = value;
        }
        public void SetSpeed()
        {
            SetSpeed(int.Parse(speedInputField.text));
        }
        private void SetSpeed(int value)
        {
            RouteEditor.Speed = value;
        }
        public void SetCollisionable()
        {
            SetCollisionable(collisionableToggle.isOn);
            collisionableToggle.GetComponent<ItemToggleController>().ChangeBackground();
        }
        private void SetCollisionable(bool value)
        {
        }

        /// <summary>
        /// F0 formatting prints frequency and speed with no decimal places.
        /// </summary>
        protected override void UpdatePanelValues()
        {
            manyEntities = RouteEditor.Amount > 0;

            nameInputField.text = RouteEditor.Name;

            quantityButtonText.text = GetQuantityButtonText();
            repetitionsButtonText.text = GetRepetitionsButtonText();

            frequencyInputField.text = RouteEditor.Frecuency.ToString("F0");

            speedInputField.text = RouteEditor.Speed.ToString("F0");
        }
        /// <summary>
        /// Re-derives the repeat panel from manyEntities before toggling. Because the toggle reads
        /// activeInHierarchy, a panel whose parent is inactive is set active rather than hidden.
        /// </summary>
        public void ShowPropertiesPanel()
        {
            frequencyInputField.interactable = manyEntities;

            currentRepeatPanel = manyEntities ? manyEntitiesRepeatPanel : oneEntityRepeatPanel;

            propertiesPanel.SetActive(!propertiesPanel.activeInHierarchy);
        }
        public void ShowRepeatPanel()
        {
            if (ObjectUtil.IsNotNull(currentRepeatPanel))
                currentRepeatPanel.SetActive(!currentRepeatPanel.activeInHierarchy);
        }

        /// <summary>
        /// Places the repeat and quantity panels at the main position. If position.y minus
        /// localPosition.y minus the height is negative, local y becomes height minus
        /// buttonSizeOffset. For example, 120 - (-30) - 200 = -50 moves it.
        /// </summary>
        protected override void CalculatePanelPositions()
        {
            Vector3 mainPanelPosition = RepositionMainAndPropertiesPanels();
            Vector3 propertiesPosition = propertiesPanel.transform.position;
            Vector3 propertiesLocalPosition = propertiesPanel.transform.localPosition;
            Rect propertiesSize = (propertiesPanel.transform as RectTransform).rect;
            oneEntityRepeatPanel.transform.localPosition = mainPanelPosition;
            manyEntitiesRepeatPanel.transform.localPosition = mainPanelPosition;
            quantityPanel.transform.localPosition = mainPanelPosition;

            if (propertiesPosition.y - propertiesLocalPosition.y - propertiesSize.height < 0)
            {
                propertiesLocalPosition.y = propertiesSize.height - buttonSizeOffset;
            }
            propertiesPanel.transform.localPosition = propertiesLocalPosition;
        }
        private string GetQuantityButtonText()
        {
            if (RouteEditor.Amount == 0)
            {
                return localization.Get("locution_1627");
            }
            else
                return localization.Get("locution_1628");
        }

        private string GetRepetitionsButtonText()
        {

            if (RouteEditor.LoopType == 0)
            {
                return localization.Get("locution_1623");
            }
            else if (RouteEditor.LoopType == 1)
            {
                return localization.Get("locution_1624");
            }
            else
                return localization.Get("locution_1622");
        }
    }
}
