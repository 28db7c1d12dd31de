using RouteCreator;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The circuit lines' clicks: while click-to-create is on, a click in the scene puts a node
    /// where the pointer meets the ground (a new line's first node when no line is under edit); a
    /// click on a node opens the node's panel.
    /// </summary>
    public partial class TrainingManagerEditorCircuitLinesManager
    {
        /// <summary>
        /// How far a click looks for the ground, as the item panels do.
        /// </summary>
        private const float ClickRayLength = 500f;

        private CircuitLineController.LineControllerFactory _circuitLineFactory;
        private Vector3 _lasCamPos;
        private GameObject _nodePanel;

        /// <summary>
        /// The node panel's prefab and where its copy goes (the editor's UI).
        /// </summary>
        public GameObject NodePanelPrefab;
        public Transform NodePanelParent;

        private void LateUpdate()
        {
            if (!_createCircuitLineNodeOnclick || !UnityEngine.Input.GetMouseButtonDown(0) || ObjectUtil.IsNull(_cam)) return;
            if (!Physics.Raycast(_cam.ScreenPointToRay(UnityEngine.Input.mousePosition), out RaycastHit hit, ClickRayLength, groundLayerMask))
            {
                Debug.Log("Training manager editor: no ground under the pointer at " + (Vector2)UnityEngine.Input.mousePosition + ": no circuit line node");
                return;
            }
            CircuitLineController line = GetUnderEditModeLine();
            if (line == null)
            {
                CreateCircuitLine(hit.point);
                return;
            }
            CreateCircuitLineNode(line, hit.point);
            if (line.lineData.nodes.nodeCount >= 2) _underInitCreationLine = false;
        }

        /// <summary>
        /// The selected node's panel replaces the one open.
        /// </summary>
        public void ShowNodePanel()
        {
            Destroy(_nodePanel);
            _nodePanel = _container.InstantiatePrefab(NodePanelPrefab, NodePanelParent);
            Debug.Log("Training manager editor: selected " + _selectedNode.name + " of " + GetSelectedLine().lineData.Name);
        }
    }
}
