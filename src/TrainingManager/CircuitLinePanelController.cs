/*
 * Drives the editing panel for a circuit line through its selected node: line width and
 * transparency inputs, moving or deleting that node, and deleting the whole line. The injected
 * line manager supplies the line in edit mode and the selected node. Most actions resolve the line
 * from that node and hand the new values back to the manager. Start fills the width field and sets
 * which buttons show, and OnDestroy switches off edit status on the line the manager reports as
 * being edited.
 */
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager
{
    public class CircuitLinePanelController : PanelController, IInitializable
    {
        [Inject]
        private TellaDor.Services.TrainingManager.TrainingManagerEditorCircuitLinesManager _lineManager = null;

        [Inject]
        private ITrainingManagerEditorGlobalService tmGlobalService;

        [Inject]
        private ILocalizationService localization;

        /// <summary>
        /// Marked with Inject and also required by IInitializable, so Zenject calls it after the
        /// fields above are filled; it caches the line in edit mode and registers this panel as the
        /// scene's item options panel.
        /// </summary>
        [Inject]
        public void Initialize()
        {
            _underEditionLine = _lineManager.GetUnderEditModeLine();
            _tmSceneService.ItemOptionsPanel = this;
        }

        /// <summary>
        /// Lets AdjustEditItemPanelToScreen shift the panel at most once per instance, so repeated
        /// calls don't keep moving it.
        /// </summary>
        private bool _panelAdjusted = false;

        [SerializeField]
        private TMP_InputField lineWidthInputField = null;
        [SerializeField]
        private Slider slider = null;
        [SerializeField]
        private TMP_InputField alphaInputField = null;

        [SerializeField]
        private List<GameObject> _dynamicButtons = null;
        public List<GameObject> dynamicButtons
        {
            get
            {
                return _dynamicButtons;
            }
        }

        [SerializeField]
        private RectTransform _verticalLayoutRectTransf = null;
        public RectTransform verticalLayoutRextTransf
        {
            get
            {
                return _verticalLayoutRectTransf;
            }
        }

        private void Start()
        {
            SetKeyboardMapEnabled(false);
            lineWidthInputField.text = _lineManager.GetSelectedLine().lineData.LineWidth.ToString();
            // The extra buttons show only when the selected node is an end of its line.
            bool isFirstOrLast = _lineManager._selectedNode.IsTheFirst() || _lineManager._selectedNode.IsTheLast();
            _dynamicButtons.ForEach(button => button.SetActive(isFirstOrLast));
        }

        public virtual void ShowMoveGizmo()
        {
            // The node's own UI stops taking clicks before the move gizmo is shown for its
            // GameObject.
            _lineManager._selectedNode.SetNodeUIClickable(false);
            _tmSceneService.ShowMoveGizmo(_lineManager._selectedNode.gameObject);
        }



        public void DeleteLine()
        {
            _lineManager.DeleteCircuitLine(_lineManager.GetLineFromLineId(_lineManager.GetLineIdFromSelectedNode()));
        }

        #region Assignment of Controledit lines and nodes

        private CircuitLineController _underEditionLine;

        #endregion


        private void OnDestroy()
        {
            // The manager is asked again instead of using the cached line, and the null check
            // skips the flag when no line is in edit mode.
            if (ObjectUtil.IsNotNull(_lineManager.GetUnderEditModeLine()))
            {
                _lineManager.GetUnderEditModeLine().EditionStatus = false;
            }
        }



        public void AdjustEditItemPanelToScreen()
        {
            if (_panelAdjusted)
                return;

            Vector3 specsPanelOnClickPos = _lineManager._selectedNode.pixelCoorsMousePosOnClick;
            Rect nodeContextPanelRect = (transform as RectTransform).rect;
            Rect nodeSpecsPanelRect = panel.GetComponent<RectTransform>().rect;
            // Width is this panel's width plus the child panel's width scaled by its y scale;
            // height is the child's vertical offset plus its scaled height.
            float nodeSpecsPanelWidth = nodeContextPanelRect.width + nodeSpecsPanelRect.width * panel.transform.localScale.y;
            float nodeSpecsPanelHeight = Mathf.Abs(panel.transform.localPosition.y)
                                        + nodeSpecsPanelRect.height * panel.transform.localScale.y;

            // Example: a click at x 1800 with widths 200 and 300 at scale 1 gives 500, and 1800 +
            // 500 exceeds a 1920-pixel screen, so the panel moves left by 500.
            if (specsPanelOnClickPos.x + nodeSpecsPanelWidth > Screen.width)
                panel.transform.localPosition -= new Vector3(nodeSpecsPanelWidth, 0, 0);
            // Example: a click at y 100 with a height of 250 falls 150 below the screen, so the
            // panel is raised by 150.
            if (specsPanelOnClickPos.y - nodeSpecsPanelHeight < 0)
                panel.transform.localPosition += new Vector3(0, nodeSpecsPanelHeight - specsPanelOnClickPos.y, 0);

            _panelAdjusted = true;
        }

        public void SetLineWidth()
        {
            // Empty text leaves the width unchanged; the invariant culture makes the dot the only
            // decimal point, and non-numeric text makes float.Parse throw.
            if (!string.IsNullOrEmpty(lineWidthInputField.text))
            {
                string strWidth = lineWidthInputField.text;
                // Commas become dots, so either is read as the decimal point.
                if (strWidth.Contains(",")) strWidth = lineWidthInputField.text.Replace(',', '.');
                SetLineWidth(float.Parse(strWidth, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public void SetLineWidth(float width)
        {
            CircuitLineController line = _lineManager.getLineFromSelectedNodeTransform();

            _lineManager.SetLineWidth(line, width);
        }
        public void UpdatealphaInputField()
        {
            // Copies the slider value into the text field so the two stay in step.
            alphaInputField.text = slider.value.ToString();
        }
        public void SetLineAlpha()
        {
            SetLineAlpha(slider.value);
        }

        public void SetLineAlpha(float alpha)
        {
            CircuitLineController line = _lineManager.getLineFromSelectedNodeTransform();

            _lineManager.SetLineAlpha(line, alpha);
        }

        public void UpdateSliderOnInputFieldUpdate()
        {
            // Same comma-to-dot rewrite as the width field, then the value is clamped to the
            // slider's 0 to 1 range; non-numeric text makes float.Parse throw.
            string strAlpha = alphaInputField.text.Replace(',', '.');
            float alpha = float.Parse(strAlpha, System.Globalization.CultureInfo.InvariantCulture);

            slider.value = Mathf.Clamp(alpha, 0.0f, 1.0f);
        }

        public void DeleteNode()
        {
            CircuitLineController line = _lineManager.GetLineFromLineId(_lineManager.GetLineIdFromSelectedNode());

            // A line is kept at two or more nodes: at exactly two, a localized popup is shown and
            // nothing is removed.
            if (line.lineData.nodes.nodeCount == 2)
            {
                string title = localization.Get("hud_not_available_title");
                string content = localization.Get("locution_1931");

                _lineManager.ShowPopUp(title, content);
            }
            else
            {
                _lineManager.AllSelectedRouteNodesPartOfRenderPath();

                // The node is removed from the line before its GameObject is destroyed, and the
                // selection is then cleared so later reads of the selected node find null.
                line.DeleteNode(_lineManager._selectedNode);

                Destroy(_lineManager._selectedNode.gameObject);
                _lineManager._selectedNode = null;
            }
        }
    }
}
