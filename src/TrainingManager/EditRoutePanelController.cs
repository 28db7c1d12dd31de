using RouteCreator;
using UnityEngine;
using UnityEngine.Events;
using Zenject;
using TMPro;

namespace TrainingManager
{
    /// <summary>
    /// Controller for RouteCreators' routepropertiespanelscontroller abstract class.
    /// Its properties (routeData, used just for displaying data and offering options for edition or deletion
    /// </summary>
    public abstract class EditRoutePanelController : PanelController
    {
        [SerializeField]
        protected GameObject propertiesPanel;

        [SerializeField]
        protected TextMeshProUGUI repetitionsButtonText;

        [SerializeField]
        protected UnityEngine.Events.UnityEvent onRouteModified;

        [SerializeField]
        protected string confirmDeletionText;

     

        protected IRouteEditor RouteEditor { get; private set; }

        protected EditRoutePanelController()
        {
            // Width and height of a submenu button, reserved when checking whether the properties
            // panel fits on the right.
            buttonSize = new Vector2(195, 28);
            // Localization key for the deletion prompt; the serialized field can override it per
            // panel.
            confirmDeletionText = "locution_1701";
        }

        public void Open(IRouteEditor routeEditor)
        {
            // Disable spawn item panel if it is enabled (when clicking route nodes the addItemController is not disabled)
            if (_addItemController.PanelEnabled())
                _addItemController.EnablePanelRecursively(false);

            // Assign to scenemanager our node's panel, so if user clicks anywhere else, remove this panel
            _tmSceneService.ItemOptionsPanel = this;


            // Stored before positioning and UpdatePanelValues, which derived classes implement and
            // may read from RouteEditor.
            this.RouteEditor = routeEditor;

            // Reposition panel
            GetPanelTransform().position = Input.mousePosition;
            CalculatePanelPositions();

            UpdatePanelValues();
        }

        public void EditRoute()
        {
            RouteEditor.Edit();
            NotifyRouteModified();
        }

        public void DeleteRoute()
        {


            RouteEditor.Delete();
            NotifyRouteModified();
        }

        public void ShowConfirmPopup()
        {
            // Deletion runs only on confirm; cancelling just closes the dialog.
            _runtimeDialog.ShowDialog("hud_not_available_title", confirmDeletionText, "", () => DeleteRoute(), () => _runtimeDialog.Close());

        }





        #region PANELS POSITION CALCULATOR

        /// <summary>
        /// Calculates optimal position for the panel, and places the propertiespanel at the
        /// right of the panel in its new position
        /// </summary>
        protected abstract void CalculatePanelPositions();

        /// <summary>
        /// Reposition the main and properties panels, and returns the new position of the properties panel
        /// </summary>
        protected Vector3 RepositionMainAndPropertiesPanels()
        {
            Vector3 newPos = GetPanelTransform().position;

            Rect mainRectTrans = GetPanelRectTransform().rect;

            // Panel would be clipped at the right or bottom of the screen
            if (newPos.x + mainRectTrans.width > Screen.width)
                newPos.x -= mainRectTrans.width;

            if (newPos.y - mainRectTrans.height < 0)
                newPos.y += mainRectTrans.height;


            GetPanelTransform().position = newPos;


            // Set the properties panel on the right
            propertiesPanel.transform.localPosition = new Vector2(mainRectTrans.width, 0);
            Vector3 posProperties = propertiesPanel.transform.position;

            Vector3 localPos = propertiesPanel.transform.localPosition;
            Rect propertiesRectTrans = (propertiesPanel.transform as RectTransform).rect;

            // Position where to return the propertiesPanel pivot
            Vector3 returnPos = new Vector3(propertiesRectTrans.width, 0);

            // Check if panel would end in the right of the screen
            if (newPos.x + mainRectTrans.width + propertiesRectTrans.width + buttonSize.x > Screen.width)
            {
                localPos.x = -propertiesRectTrans.width;
                // Returned offsets are local, so the caller can place the next submenu on the same
                // side as the properties panel.
                returnPos.x = -mainRectTrans.width;
            }

            propertiesPanel.transform.localPosition = localPos;

            // Return the position that the submenu's panel will have, to open its submenu in the next frame
            return returnPos;
        }

        #endregion  


        #region LISTEN TO ROUTE CHANGES AFTER REPETITIONS OR LINES


        // Just notifies external objects after modifying a route
        protected void NotifyRouteModified()
        {
            // Null check covers a serialized event that was never assigned.
            if (onRouteModified != null)
                onRouteModified.Invoke();
        }

        protected abstract void UpdatePanelValues();

        #endregion
    }
}
