/*
 * Edits the training-manager circuit lines: it creates, deletes and rebuilds lines, keeps at most
 * one line in edit mode, and adds nodes to it. It also commits node drags and drives each line's
 * renderer. Zenject calls Construct first to bind the exercise's line list, then Initialize to
 * inject and initialize each saved line. InitializeInScene then rebuilds the nodes from their
 * saved settings once the camera service has a camera. Every frame, Update commits a finished node
 * drag and refreshes the renderers once the camera comes to rest. Much of the lookup depends on
 * node object names: the line id is read from the last '_' segment and the node id from the
 * second.
 */
using System;
using System.Linq;
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;
using System.Collections.Generic;
using System.IO.Compression;
using UnityEngine.Serialization;

namespace TellaDor.Services.TrainingManager
{
public partial class TrainingManagerEditorCircuitLinesManager : MonoBehaviour, IInitializable
{
    [Inject(Optional = true)] private readonly TrainingManagerEditorGlobalService trainingManagerGlobalService;
    [Inject(Optional = true)] private readonly ITrainingManagerEditorSceneService _tmEditorSceneService;

    [HideInInspector]
    public TmCircuitLineNode _selectedNode = null;

    [Inject(Optional = true)] private TMRuntimeDialog _tmRuntimeDialog;
    [Inject(Optional = true)] private IOrchestrator _orchestrator;
    [Inject(Optional = true)] private ILocalizationService _localizationService;
    [Inject(Optional = true)] private IAWSCameraService _logicCamera;

    public List<CircuitLineController> _lines = null;

    private bool _selectedNodeMoving = false;
    [HideInInspector]
    public bool _underInitCreationLine = false;

    [HideInInspector]
    public int groundLayerMask;

    [HideInInspector] public Camera _cam = null;
    private bool _isCameraMoving = false;

    private bool _createCircuitLineNodeOnclick = false;

    public DiContainer _container = null;

    // Store the references to every line instance
    [SerializeField]
    public Dictionary<int, CircuitLineRenderer> _lineRenderers = null;

    [HideInInspector]
    public GameObject _distanceToNextNodeCanvasPrefab = null;

    [HideInInspector]
    public Dictionary<int, string> routeIdsWithMojoScripts;

    public bool createCircuitLineNodeOnclick
    {
        get { return _createCircuitLineNodeOnclick;}
        // Switching node creation off is vetoed while the line under edit has fewer than two
        // nodes.
        set { ConditionalCreateNodeOnClickSet(value); }
    }

    private void ConditionalCreateNodeOnClickSet(bool value)
    {
        _createCircuitLineNodeOnclick = value;
        if (!_createCircuitLineNodeOnclick)
        {
            var line = GetUnderEditModeLine();

            // With zero or one node, the warning dialog is shown and the flag is forced back on,
            // so a line can't leave creation mode with fewer than two nodes.
            if(line != null && line.lineData.nodes.nodeCount < 2)
            {
                string title = _localizationService.Get("hud_not_available_title");
                string subtitle = _localizationService.Get("locution_1931");
                ShowPopUp(title, subtitle);
                _createCircuitLineNodeOnclick = true;

            }else
            {
                _createCircuitLineNodeOnclick = false;
                if (line != null)
                    line.EditionStatus = false;
            }

        }
    }

    [Inject]
    private void Construct(DiContainer container, CircuitLineController.LineControllerFactory circuitLineFactory)
    {
        _container = container;
        _circuitLineFactory = circuitLineFactory;

        // Lines added or removed through _lines go to whatever list the exercise's CircuitLines
        // returns.
        _lines = trainingManagerGlobalService.Exercise.TrainingManagerExercise.CircuitLines;
    }

    public void Initialize()
    {
        int layer = (1 << LayerMask.NameToLayer("P_Ground"));
        int layerSand = (1 << LayerMask.NameToLayer("P_SandTerrain"));
        int layerGround = (1 << LayerMask.NameToLayer("P_GroundTerrain"));
        // The three ground layers are combined into one bit mask, e.g. layers 8, 9 and 10 give 256
        // | 512 | 1024 = 1792.
        groundLayerMask = layer | layerSand | layerGround;

        // Fill the array of all the routes, get back from data injected
        for (var i = 0; i < _lines.Count; i++)
        {
            _container.Inject(_lines[i]);
            _lines[i].Initialize();
        }

        routeIdsWithMojoScripts = new Dictionary<int, string>();
        // Renderers start empty here; SetLineRendererColor, SetLineWidth, SetLineAlpha, the
        // getters and DeleteCircuitLine index by line id and throw KeyNotFoundException until a
        // renderer for that id has been added.
        _lineRenderers = new Dictionary<int, CircuitLineRenderer>();
    }

    private void OnDrawGizmos()
    {
        if (_lines == null || _lines.Count == 0) return;
        // Lines with fewer than two nodes draw no gizmos.
        _lines.ForEach(line => { if(line.lineData.nodes.nodeCount >= 2)
        {
            line.OnDrawGizmos();
        }});
    }

    //Creates new instance
    public void CreateCircuitLine(Vector3 initPos)
    {
        // Marks the line as still being created, which keeps Update from committing drags on it.
        _underInitCreationLine = true;
        CircuitLineController circuitLine = _circuitLineFactory.Create(initPos);

        circuitLine.InitCreatedFromFactoryCircuitLine(initPos);

        _lines.Add(circuitLine);

        // The factory-created line's first node is set up right after the line is added to the
        // list.
        circuitLine.lineData.nodes[0].SetNodeSprites();
        circuitLine.lineData.nodes[0].MoveUp();
        circuitLine.lineData.nodes[0].SizeSet();

    }

    // Gets the first line id, counting from 0, that no line uses yet
    public int GetAvailableLineNameId()
    {
        List<int> notVailbaleIds = new List<int>();
        _lines.ForEach(route =>
        {
            // Takes the trailing digits of the name as the id; a name not ending in a digit throws
            // FormatException.
            var idFromName = int.Parse(new string(route.lineData.Name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray()));
            notVailbaleIds.Add(idFromName);
        });

        //Gets the first available line Id
        int i = -1;
        // Scans upward from 0; with names ending in 0, 1 and 3 the loop stops at 2, and with no
        // lines it returns 0.
        do
        {
            i++;
        } while (notVailbaleIds.Contains(i));

        return i;
    }

    public void DeleteCircuitLine(CircuitLineController line)
    {
        // Node objects go first, then the line entry, then its renderer; the Destroy call here
        // resolves to this class's null-checking DestroyImmediate wrapper, not Object.Destroy.
        line.lineData.nodes.ForEach(node => DestroyImmediate(node.gameObject));
        _lines.Remove(line);

        Destroy(_lineRenderers[line.lineData.Id].gameObject);
        _lineRenderers.Remove(line.lineData.Id);
    }

    /// <summary>
    /// Puts the line into edit mode (status true), taking the line under edit out of it first, or
    /// takes it out (false).
    /// </summary>
    public void SetRouteEditMode(CircuitLineController line, bool status)
    {
        // If more than one line is already editing, the call only logs an error and changes no
        // line.
        var underEditionLineCount = _lines.Count(route => route.EditionStatus);

        // Checks if there is more than one line on edition and disable the others
        if (underEditionLineCount > 1)
            Debug.LogError("Only one route can be edited at a time");
        else
        {
            CircuitLineController currentActiveLine = _lines.Find(found => found.EditionStatus == true);
            // Turning edit mode on for another line first turns it off on the current one, so only
            // one line is editing at a time.
            if (status && currentActiveLine != null && currentActiveLine != line)
            {
                _lines.Find(route => route.EditionStatus).EditionStatus = false;
            }
            line.EditionStatus = status;
        }
    }

    public void CreateCircuitLineNode(CircuitLineController line, Vector3 pos)
    {
            if (line.EditionStatus)
            {
                line.CreateCircuitLineNode(pos);
                // From the second node onward, the newly added last node gets its UI transform
                // placed.
                if (line.lineData.nodes.nodeCount > 1)
                {
                    TmCircuitLineNode lastNode = line.lineData.nodes[line.lineData.nodes.Count() - 1];
                    lastNode.SetNodeUITransform();
                }
            }
            else
                Debug.LogError("Route is not in edition mode");
    }

    public void AllSelectedRouteNodesPartOfRenderPath()
    {
        // Resolves the line from the selected node's name, so a null selection or an unknown id
        // throws here.
        foreach (var node in GetSelectedLine().lineData.nodes)
        {
            node.IsPartOfLineRenderPath = true;
        }
    }

    public void AllNodesPartOfRenderPath(CircuitLineController line)
    {
        foreach (var node in line.lineData.nodes)
        {
            node.IsPartOfLineRenderPath = true;
        }
    }

    /// <summary>
    /// Updates the state of every route, it must be handled and updated from here
    /// Checks if the selected node has been moved, if so, calls the rendering function
    /// </summary>
    public void Update()
    {
        if(ObjectUtil.IsNotNull(_selectedNode))
        {
            // A drag is detected when the node's transform has moved away from its stored Nodepos.
            if (_selectedNode.gameObject.transform.position != _selectedNode.Nodepos)
            {
                _selectedNodeMoving = true;
            }

            if (_selectedNodeMoving && UnityEngine.Input.GetMouseButtonUp(0) && !_underInitCreationLine)
            {
                // On release of the left mouse button, the transform position is stored as the
                // node's new Nodepos, all nodes of its line join the render path, and the line is
                // marked dirty and closed again.
                _selectedNode.Nodepos = _selectedNode.transform.position;

                if (!_selectedNode.IsPartOfLineRenderPath)
                    _selectedNode.IsPartOfLineRenderPath = true;

                AllSelectedRouteNodesPartOfRenderPath();
                GetSelectedLine().lineData.nodes.SetDirty();

                GetSelectedLine().OnLineClosed();
                _selectedNodeMoving = false;
                _selectedNode.SetNodeUIClickable(true);
            }
        }

        if (ObjectUtil.IsNotNull(_cam))
        {
            // When the camera stops moving, refresh the line renderers
            if (_isCameraMoving && _lasCamPos == _cam.transform.position)
            {
                _lines.ForEach(route =>
                {
                    if(ObjectUtil.IsNotNull(route._floorPath))
                        route.LineRendererTMModeSet();
                });
            }

            // The camera is moving when its position differs from last frame's, which compares
            // against the value saved just below.
            _isCameraMoving = _lasCamPos != _cam.transform.position ? true : false;

            _lasCamPos = _cam.transform.position;
        }
    }

    public void InitializeInScene()
    {
        // Requires the camera service to have created its main camera already, or MainCamera is
        // null and this throws.
        _cam = _logicCamera.MainCamera.GetComponentInChildren<Camera>();

        for (var index = 0; index < _lines.Count; index++)
        {
           
            // Edition is switched on while the saved nodes are rebuilt and switched off
            // afterwards, so each line leaves this loop not editing.
            _lines[index].EditionStatus = true;

            foreach (var savedCircuitLineNode in _lines[index].lineData.nodeSettingsSerializable)
            {
                _lines[index].InitializeCircuitLineNode(savedCircuitLineNode.Nodepos,
                    savedCircuitLineNode.Id,
                    savedCircuitLineNode.BelongingLineId,
                    savedCircuitLineNode);
            }

            // If any saved node was outside the render path, all nodes are put into it and the
            // line is marked dirty.
            var noRenderNodesFound = _lines[index].lineData.nodeSettingsSerializable.Any(node => node.IsPartOfLineRenderPath == false);
            if (noRenderNodesFound)
            {
                AllNodesPartOfRenderPath(_lines[index]);

                _lines[index].lineData.nodes.SetDirty();
            }

            _lines[index]._isRouteSetFromSerialized = !noRenderNodesFound;
            _lines[index].EditionStatus = false;

            _lines[index]._isRouteSetFromSerialized = false;

            // The saved line color is reapplied to the renderer, which must already exist for this
            // line id.
            SetLineRendererColor(_lines[index], _lines[index].lineData.LineColor);
        }

    }

    #region Return variables

    /// <summary>
    /// Returns true if the selected node is in the middle of its line, false if not
    /// </summary>
    /// <returns></returns>
    public bool IsSelectedNodeInner()
    {
        CircuitLineController line = GetSelectedLine();

        int lineSize = line.lineData.nodes.nodeCount;

        int selectedNodeId = GetNodeIdFromSelectedNode();

        // Inner means neither the first nor the last node, e.g. on a 5-node line ids 1 to 3 give
        // true and 0 or 4 give false.
        return selectedNodeId != lineSize-1 && selectedNodeId != 0 ? true : false; 
    }

    /// <summary>
    /// Returns true if the selected node is the node 0
    /// </summary>
    /// <returns></returns>
    public bool IsSelectedNodeTheFirst()
    {
        int selectedNodeId = GetNodeIdFromSelectedNode();

        // With no node selected the id is -1, so this returns false.
        return selectedNodeId == 0 ? true : false;
    }

    // Returns the line under edition mode, or null unless exactly one line is under edition mode
    public CircuitLineController GetUnderEditModeLine()
    {
        int counter = _lines.Where(route => route.EditionStatus).Count();
        // Returns null both when no line is editing and when several are.
        return counter == 1 ? _lines.Find(found => found.EditionStatus == true) : null;
    }

    public CircuitLineController GetLineFromLineId(int routeId)
    {
        return _lines.Find(found => found.lineData.Id == routeId);
    }

    /// <summary>
    /// Gets the circuit line depending on the selected node id
    /// </summary>
    /// <returns></returns>
    public CircuitLineController GetSelectedLine()
    {
        return getLineFromSelectedNodeTransform();
    }

    /// <summary>
    /// Returns a int, indicating the id of the route from the selected node
    /// </summary>
    /// <returns></returns>
    public int GetLineIdFromSelectedNode()
    {
        if (_selectedNode == null)
        {
            Debug.LogError("No node selected");
            return -1;
        }else
        {
            var splitName = _selectedNode.gameObject.name.Split('_');
            // The line id is the last '_'-separated part of the node's name, e.g. 1 for a name
            // such as "Node_3_1"; a non-numeric part throws FormatException.
            return int.Parse(splitName[splitName.Length - 1]);
        }
    }

    /// <summary>
    /// Returns the node Id from the selected node
    /// </summary>
    /// <returns></returns>
    public int GetNodeIdFromSelectedNode()
    {
        if (_selectedNode == null)
        {
            Debug.LogError("No node selected");
            return -1;
        }
        else
        {
            var splitName = _selectedNode.gameObject.name.Split('_');
            // The node id is the second '_'-separated part, e.g. 3 for "Node_3_1"; a name without
            // an underscore throws IndexOutOfRangeException.
            return int.Parse(splitName[1]);
        }
    }

    /// <summary>
    /// Gets the parent of the selected node to return the route
    /// </summary>
    /// <returns></returns>
    public CircuitLineController getLineFromSelectedNodeTransform()
    {
        // With no node selected the id is -1, which matches no line unless a line has that id.
        CircuitLineController parentRoute = _lines.Find(found => found.lineData.Id == GetLineIdFromSelectedNode());
        return parentRoute == null ? null : parentRoute;
    }

    #endregion

    /// <summary>
    /// Generic method for destroy with immediate just if the argument is different to nul
    /// </summary>
    /// <param name="go"></param>
    public void Destroy(GameObject go)
    {
        if (go != null)
            DestroyImmediate(go);
    }


    #region Debug functions

    /// <summary>
    /// Debug funtion
    /// </summary>
    /// <param name="point"></param>
    public void DebugLogNearestPointAndPercentage(Vector3 point)
    {
        // Always uses the first line, so with no lines this throws ArgumentOutOfRangeException.
        var route = _lines[0];

        route.DebugLogNearestPointAndPercentage(point);
    }
    #endregion

    public void InsertNodeInPoint(CircuitLineController line, Vector3 clickedPoint)
    {
        // Insertion is skipped while the scene service reports an item selected; otherwise edition
        // is switched on just for the insert and left off afterwards, whatever the line's earlier
        // state.
        if (!_tmEditorSceneService.IsItemSelected())
        {
            line.EditionStatus = true;
            line.InsertNodeInPoint(clickedPoint);
            line.EditionStatus = false;
        }
    }

    public void ShowPopUp(string title, string subtitle)
    {
        // The same action is passed as both dialog callbacks; when the line under edit has one
        // node, either choice marks it as still under creation, and otherwise both do nothing.
        Action func = GetUnderEditModeLine().lineData.nodes.nodeCount == 1 ? (() => { _underInitCreationLine = true; }) : (Action)(() => { });
        _tmRuntimeDialog.ShowDialog(title, subtitle, "", func, func);
    }

    public void OnResolveGizmo(IInputMapService inputMapService)
    {
        // Re-enables clicks on the selected node and both input maps; a null selected node throws.
        _selectedNode.SetNodeUIClickable(true);
        inputMapService.SetKeyboardMapEnabled(true);
        inputMapService.SetMouseMapEnabled(true);
    }

    public void SetLineRendererColor(CircuitLineController line, Color color)
    {
        // Each setter writes both the renderer's material and the line data, so the saved value
        // follows what is shown.
        _lineRenderers[line.lineData.Id]._unityEngineLineRender.material.color = color;
        line.lineData.LineColor = color;
    }

    public void SetLineWidth(CircuitLineController line, float width)
    {
        _lineRenderers[line.lineData.Id]._unityEngineLineRender.startWidth = width;
        _lineRenderers[line.lineData.Id]._unityEngineLineRender.endWidth = width;
        line.lineData.LineWidth = width;
    }

    public void SetLineAlpha(CircuitLineController line, float alpha)
    {
        var color = _lineRenderers[line.lineData.Id]._unityEngineLineRender.material.color;
        // Only alpha changes; the RGB of the current material color is kept and copied into
        // LineColor.
        color.a = alpha;

        _lineRenderers[line.lineData.Id]._unityEngineLineRender.material.color = color;
        line.lineData.LineColor = color;
    }

    public float GetLineAlpha(CircuitLineController line)
    {
        return _lineRenderers[line.lineData.Id]._unityEngineLineRender.material.color.a;
    }

    public Color GetLineColor(CircuitLineController line)
    {
        // Reads from the material, not from lineData.LineColor.
        return _lineRenderers[line.lineData.Id]._unityEngineLineRender.material.color;
    }

    public void DestroyDistanceToNextNodeCanvas()
    {
        if(ObjectUtil.IsNotNull(_distanceToNextNodeCanvasPrefab))
        {
            DestroyImmediate(_distanceToNextNodeCanvasPrefab);
            // Cleared after destruction so later calls skip it.
            _distanceToNextNodeCanvasPrefab = null;
        }
    }
}
}
