/*
 * Keeps the free routes of a training-manager exercise in the editor scene. It sets up each route,
 * loads and saves each route's script text, and applies node selection, node creation, deletion
 * and per-node property edits that come from the UI. Construct runs first: it takes the exercise's
 * route list and registers this manager with the global service. Initialize then injects and
 * initializes each route and reads its script, and InitializeInScene later rebuilds nodes,
 * characters and the camera reference. Update runs playing routes each frame, commits a dragged
 * node when the mouse is released, and refreshes route lines once the camera stops. Script text is
 * kept per route id in _routeIdsWithMojoScripts, with a matching hash in ScriptLastHashes, and is
 * written out by SaveFreeRouteScripts and checked by Validate and FirstWrongItem.
 */
using RouteCreator;

using UnityEngine;
using Zenject;
using System.Collections.Generic;
using AWS.Extensions;
using AWS.Variables.Training_Manager;
using TrainingManager.Extensions;
using TrainingManager.Utils;
using System;
using System.Linq;
using AWS.Components;
using AWS.Components.Traffic;
using TrainingManager.Mojo;
using TrainingManager;
using TrainingManager.Utils.TMUI;
using MojoSharp.Parseator.Report;
using System.IO;
using AWS.Extensions.Inspector;
using AWS.Variables;
using MojoSharp.IO;
using System.Runtime.CompilerServices;

namespace TellaDor.Services.TrainingManager
{
    public partial class TrainingManagerEditorFreeRouteManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Supplies the base name used by GenerateName and by script file names, plus the character
        /// options used to restore a default entity.
        /// </summary>
        [InjectOptional]
        private FreeRoutesInstaller.FreeRouteSettings _settings;
        public DiContainer _container;
        [InjectOptional]
        private readonly TrainingManagerEditorGlobalService trainingManagerGlobalService;
        [InjectOptional]
        private readonly ITrainingManagerEditorSceneService _tmEditorSceneService;
        [InjectOptional]
        private TMRuntimeDialog _tmRuntimeDialog;
        [InjectOptional]
        private IOrchestrator _orchestrator;
        [InjectOptional]
        private ILocalizationService _localizationService;
        [InjectOptional]
        private IAWSCameraService _logicCamera;
        /// <summary>
        /// Per route id, the value of ScriptHashChecker.StringHashCode for the route's script file
        /// path; set on load and save, and removed when the route or its scripts go away.
        /// </summary>
        public Dictionary<int, string> ScriptLastHashes { get; set; } = new Dictionary<int, string>();

        /// <summary>
        /// Node currently selected in the editor; the per-node setters below take their node index
        /// and route id from this node's GameObject name.
        /// </summary>
        [HideInInspector]
        public FreeRouteNode _selectedNode;

        public List<FreeRouteController> _freeRoutes;

        /// <summary>
        /// Backing field of CreateFreeRouteNodeOnClick; written only through
        /// ConditionalCreateNodeOnClickSet.
        /// </summary>
        private bool _createFreeRouteNodeOnClick;
        /// <summary>
        /// Set by Update once the selected node's transform differs from its stored NodePos, and
        /// cleared when the move is committed on mouse release.
        /// </summary>
        private bool _selectedNodeMoving;
        /// <summary>
        /// Bit mask of the three ground layers, built in Initialize.
        /// </summary>
        [HideInInspector]
        public int groundLayerMask;
        /// <summary>
        /// While true, Update does not commit a moved node on mouse release, so the click that
        /// started a new route is not taken as a node move.
        /// </summary>
        [HideInInspector]
        public bool _underInitCreationRoute = false;

        /// <summary>
        /// Whether the camera position changed between the previous two frames; lets Update spot
        /// the frame where the camera stops.
        /// </summary>
        private bool _isCameraMoving = false;

        [HideInInspector]
        public Camera _cam;

        /// <summary>
        /// Line renderer per route id; DeleteConfirm and SetRouteLineRendererEnabled index it
        /// directly, so a route without an entry throws KeyNotFoundException there.
        /// </summary>
        [SerializeField]
        public Dictionary<int, FreeRouteLineRenderer> _lineRenderers;

        /// <summary>
        /// Script source text per route id; an empty string counts as no script and is skipped by
        /// validation.
        /// </summary>
        [HideInInspector]
        public Dictionary<int, string> _routeIdsWithMojoScripts;

        /// <summary>
        /// Turning this off can be refused: see ConditionalCreateNodeOnClickSet, which may leave it
        /// true.
        /// </summary>
        public bool CreateFreeRouteNodeOnClick
        {
            get
            {
                return _createFreeRouteNodeOnClick;
            }
            set
            {
                ConditionalCreateNodeOnClickSet(value);
            }
        }

        /// <summary>
        /// True when go is the GameObject of an extra character on any route; routes whose
        /// extraChars is null are skipped.
        /// </summary>
        public bool isRouteExtraChar(GameObject go)
        {
            return _freeRoutes.Where(route => ObjectUtil.IsNotNull(route.extraChars)).Any(route => route.extraChars.Select(el => el.gameObject).Contains(go));
        }

        /// <summary>
        /// Zenject injection method; it runs before Initialize, which relies on _container and
        /// _freeRoutes being set here.
        /// </summary>
        [Inject]
        private void Construct(DiContainer container, FreeRouteController.FreeRouteFactory freeRouteFactory)
        {
            _container = container;
            _freeRouteFactory = freeRouteFactory;

            _freeRoutes = trainingManagerGlobalService.Exercise.TrainingManagerExercise.FreeRoutes;
            trainingManagerGlobalService.TMFreeRouteManager = this;
        }


        public void Initialize()
        {
            // Each mask is 1 shifted by the layer index, so the OR below has one bit per ground
            // layer; for example, layers 8, 9 and 10 give 0x700.
            var MasterGround = 1 << LayerMask.NameToLayer("P_Ground");
            var GroundTerrainLayerMask = 1 << LayerMask.NameToLayer("P_SandTerrain");
            var MasterGroundLayerMask = 1 << LayerMask.NameToLayer("P_GroundTerrain");
            groundLayerMask = MasterGround | GroundTerrainLayerMask | MasterGroundLayerMask;

            // Both dictionaries start empty here, so scripts and renderers are only those
            // registered after initialization.
            _routeIdsWithMojoScripts = new Dictionary<int, string>();
            _lineRenderers = new Dictionary<int, FreeRouteLineRenderer>();

            for (int i = 0; i < _freeRoutes.Count; i++)
            {
                // Injecting first gives the route its dependencies before its own Initialize uses
                // them.
                _container.Inject(_freeRoutes[i]);

                //Initialize route
                _freeRoutes[i].Initialize();
                // Only the first script of a route is read. Its text is stored through
                // UpdateMojoScriptsInManager, and the path hash is recorded so later saves can be
                // compared.
                if (_freeRoutes[i].routeData.Scripts.Count > 0)
                {
                    string exerciseName = Path.GetFileName(trainingManagerGlobalService.ExercisePath);
                    var script = _freeRoutes[i].routeData.Scripts.ElementAt(0);
                    string scriptValue = FileIO.ReadScript(exerciseName, script.FileName);
                    UpdateMojoScriptsInManager(_freeRoutes[i], scriptValue);
                    ScriptLastHashes[_freeRoutes[i].routeData.id] =
                            ScriptHashChecker.StringHashCode(FileIO.PathTo(exerciseName, script.FileName));
                }
            }
        }

        /// <summary>
        /// Turning node creation on just sets the flag. Turning it off is refused with a popup
        /// while the single route in edit mode has fewer than two nodes, so a route cannot leave
        /// creation with one node. Otherwise that route leaves edit mode.
        /// </summary>
        private void ConditionalCreateNodeOnClickSet(bool value)
        {
            _createFreeRouteNodeOnClick = value;
            if (!_createFreeRouteNodeOnClick)
            {
                FreeRouteController underEditModeRoute = GetUnderEditModeRoute();

                if (null != underEditModeRoute && underEditModeRoute.routeData.nodes.NodeCount < 2)
                {
                    var titlePopup = _localizationService.Get("hud_not_available_title");
                    var subtitlePopup = _localizationService.Get("locution_1931");

                    ShowPopUp(titlePopup, subtitlePopup);
                    _createFreeRouteNodeOnClick = true;
                }
                else
                {
                    _createFreeRouteNodeOnClick = false;
                    if (null != underEditModeRoute)
                        underEditModeRoute.EditionStatus = false;
                }
            }
        }

        /// <summary>
        /// Unity gizmo callback; routes with fewer than two nodes are skipped because there is no
        /// segment to draw.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (_freeRoutes == null || _freeRoutes.Count() == 0)
                return;

            _freeRoutes.ForEach(fr =>
            {
                if (fr.routeData.nodes.NodeCount < 2)
                    return;

                fr.OnDrawGizmos();
            });
        }

        public void CreateFreeRoute(Vector3 initPos)
        {
            // Set the flag to "true" because when we create a new route we are clicking
            // the "+ Add" button, and that click must not be handled inside "Update"
            _underInitCreationRoute = true;
            // The node setup after this indexes nodes[0], so the factory initialization must
            // already have created the route's first node.
            var freeRoute = _freeRouteFactory.Create(initPos);
            freeRoute.InitCreatedFromFactoryFreeRoute(initPos);
            _freeRoutes.Add(freeRoute);
            freeRoute.routeData.nodes[0].SetNodeSprites();
            freeRoute.routeData.nodes[0].MoveUp();
            freeRoute.routeData.nodes[0].SizeSet();
        }

        /// <summary>
        /// Tries baseName_0, baseName_1 and so on up to baseName_N, where N is the route count. N
        /// routes hold at most N names, so one of these N+1 candidates is free. For example, with
        /// routes B_0 and B_2 it returns B_1.
        /// </summary>
        public string GenerateName()
        {
            string baseName = _settings.routeDefaultSettings.baseName;
            int i = 0;
            while (i <= _freeRoutes.Count)
            {
                string name = baseName + "_" + i;
                if (CanUseName(name))
                    return name;

                i++;
            }
            return baseName;
        }

        /// <summary>
        /// Exact, case-sensitive comparison against every current route name.
        /// </summary>
        private bool CanUseName(string name)
        {
            foreach (var t in _freeRoutes)
            {
                if (t.routeData.name.Equals(name))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only after the user confirms in DeleteFreeRoute. It destroys the character, nodes
        /// and line renderer, queues the route's script files for removal, and drops the route from
        /// every id-keyed map and from the list.
        /// </summary>
        private void DeleteConfirm(FreeRouteController frc)
        {
            // Destroy resolves to this class's Destroy(GameObject) overload, so objects go at once
            // through DestroyImmediate and null objects are skipped.
            Destroy(frc.character.gameObject);
            frc.routeData.nodes.ForEach(node => DestroyImmediate(node.gameObject));
            foreach (var script in frc.routeData.Scripts)
                trainingManagerGlobalService.AddScriptToRemove(script.FileName);

            _routeIdsWithMojoScripts.Remove(frc.routeData.id);
            ScriptLastHashes.Remove(frc.routeData.id);
            _freeRoutes.Remove(frc);
            // Read by route id before the entry is removed on the next line; the order matters.
            Destroy(_lineRenderers[frc.routeData.id].gameObject);
            _lineRenderers.Remove(frc.routeData.id);

            if (frc.routeData.extraEntities)
            {
                frc.DestroyExtraEntities();
            }
        }

        public void ShowDialog(string title, string subtitle, string content, Action confirm, Action cancel)
        {
            _tmRuntimeDialog.ShowDialog(title, subtitle, content, confirm, cancel);
        }

        /// <summary>
        /// Deletion happens only from the confirm callback; cancel just closes the dialog.
        /// </summary>
        public void DeleteFreeRoute(FreeRouteController frc)
        {
          
            var title = _localizationService.Get("locution_1932");
            var subtitle = _localizationService.Get("locution_1933");

            Action confirm = () =>
            {
                DeleteConfirm(frc);
            };

            ShowDialog(title, subtitle, "", confirm, _tmRuntimeDialog.Close);
        }


        /// <summary>
        /// Nodes are added only while the route is in edition mode; otherwise an error is logged
        /// and nothing changes.
        /// </summary>
        public void CreateFreeRouteNode(FreeRouteController freeRoute, Vector3 pos)
        {
            if (freeRoute.EditionStatus)
            {
                freeRoute.CreateFreeRouteNode(pos);

                // Once the route has more than one node, update the UI transform of the newly created (last) node
                if (freeRoute.routeData.nodes.NodeCount > 1)
                {
                    // Despite its name, this is the last node, which is the one just created.
                    FreeRouteNode secondNode = freeRoute.routeData.nodes[freeRoute.routeData.nodes.NodeCount - 1];

                    secondNode.SetNodeUITransform();
                }
            }
            else
            {
                Debug.LogError("Route is not in edition mode");
            }
        }

        /// <summary>
        /// Depends on the selected node's name to find the route, so a node must be selected.
        /// </summary>
        public void AllSelectedRouteNodesPartOfRenderPath()
        {
            foreach (FreeRouteNode frnode in GetSelectedRoute().routeData.nodes)
                frnode.IsPartOfLineRenderPath = true;
        }

        public void AllNodesPartOfRenderPath(FreeRouteController frc)
        {
            foreach (FreeRouteNode frnode in frc.routeData.nodes)
                    frnode.IsPartOfLineRenderPath = true;
        }

        /// <summary>
        /// Per-frame work. The ToList snapshots let route updates run while the list is being
        /// iterated, and extra characters are refreshed only on stopped routes that flagged a need
        /// for it.
        /// </summary>
        public void Update()
        {
            if (_freeRoutes != null)
            {
                _freeRoutes.Where(fr => fr.IsPlaying).ToList().ForEach(fr => fr.Update());

                if (_freeRoutes.Any(fr => fr.extraCharsNeedUpdate))
                {
                    _freeRoutes.Where(fr => !fr.IsPlaying && fr.extraCharsNeedUpdate)
                    .ToList()
                    .ForEach(fr => fr.ExtraCharsOnrouteStopUpdate());
                }
            }

            if (ObjectUtil.IsNotNull(_selectedNode))
            {
                // A drag is detected by comparing the live transform with the stored NodePos, not
                // by input events.
                bool positionModified = _selectedNode.gameObject.transform.position != _selectedNode.NodePos;
                // Compare position versus values
                if (positionModified)
                {
                    _selectedNodeMoving = true;
                }

                // The move is committed on left-button release. The new position is stored, the
                // route's nodes are marked as part of the render path, the route is closed again,
                // and the node's UI becomes clickable again.
                if (_selectedNodeMoving && Input.GetMouseButtonUp(0) && !_underInitCreationRoute)
                {
                    _selectedNode.NodePos = _selectedNode.transform.position;

                    if (!_selectedNode.IsPartOfLineRenderPath)
                    {
                        _selectedNode.IsPartOfLineRenderPath = true;
                    }

                    AllSelectedRouteNodesPartOfRenderPath();
                    GetSelectedRoute().OnRouteClosed();
                    _selectedNodeMoving = false;
                    _selectedNode.SetNodeUIClickable(true);
                }
            }

            if (ObjectUtil.IsNotNull(_cam))
            {
                // _isCameraMoving still holds last frame's state, so this fires on the first frame
                // the camera is still after moving, and route lines are rebuilt once rather than
                // every frame.
                if (_isCameraMoving && _lasCamPos == _cam.transform.position)
                {
                    _freeRoutes.ForEach(route =>
                    {
                        if (ObjectUtil.IsNotNull(route.floorPath))
                            route.RouteLineRendererSet();
                    });
                }
                _isCameraMoving = _lasCamPos != _cam.transform.position;
                _lasCamPos = _cam.transform.position;
            }
        }

        /// <summary>
        /// For each route, edit mode is turned on so nodes can be rebuilt from their serialized
        /// settings. Then the render path is made complete, the prefab is instantiated, and edit
        /// mode is turned off before the character's start pose is recomputed.
        /// </summary>
        public void InitializeInScene()
        {
            _cam = _logicCamera.MainCamera.GetComponentInChildren<Camera>();

            for (int i = 0; i < _freeRoutes.Count; i++)
            {
                _freeRoutes[i].EditionStatus = true;

                // Create nodes
                foreach (FreeRouteNode.Settings settings in _freeRoutes[i].routeData.nodeSettingsSerializable)
                {
                    _freeRoutes[i].InitializeFreeRouteNode(settings.NodePos, settings.Id, settings.BelongingRouteId, settings);
                }

                // If any serialized node was outside the render path, all nodes are put back in it
                // and the node list is marked dirty, so the route is not treated as set from
                // serialized data.
                bool anyNodeOutOfRenderPath = _freeRoutes[i].routeData.nodeSettingsSerializable.Any(node => !node.IsPartOfLineRenderPath);
                if (anyNodeOutOfRenderPath)
                {
                    AllNodesPartOfRenderPath(_freeRoutes[i]);
                    _freeRoutes[i].routeData.nodes.SetDirty();
                }

                string prefab = _freeRoutes[i].routeData.prefab;
                _freeRoutes[i].InstantiateByName(prefab, null);

                // This flag is true only during SetCharacterInitPosAndRot, and only when the
                // serialized path was already complete; it is cleared right after.
                _freeRoutes[i].isRouteSetFromSerialized = !anyNodeOutOfRenderPath;
                _freeRoutes[i].EditionStatus = false;
                //Forces to recalculate
                _freeRoutes[i].SetCharacterInitPosAndRot();

                _freeRoutes[i].isRouteSetFromSerialized = false;

                if (_freeRoutes[i].routeData.extraEntities)
                {
                    // The array is sized before ExtraCharactersInstiate fills it.
                    _freeRoutes[i].extraChars = new FreeRouteCharacter[_freeRoutes[i].NumOfExtraEntitiesNeeded()];
                    _freeRoutes[i].ExtraCharactersInstiate();
                }

            }
        }

        /// <summary>
        /// Inner means neither first nor last; with four nodes, ids 1 and 2 are inner.
        /// </summary>
        public bool IsSelectedNodeInner()
        {
            var route = GetSelectedRoute();
            var numOfNodes = route.routeData.nodes.NodeCount;

            var selectedNodeId = GetNodeIdFromSelectedNode();
            return (selectedNodeId != numOfNodes - 1) && (selectedNodeId != 0);
        }
        public bool IsSelectedNodeTheFirst()
        {
            var selectedNodeId = GetNodeIdFromSelectedNode();
            return (selectedNodeId == 0);
        }

        /// <summary>
        /// Returns a route only when exactly one route is in edit mode; with none or several it
        /// returns null.
        /// </summary>
        public FreeRouteController GetUnderEditModeRoute()
        {
            var numOfNodesIn = _freeRoutes.Where((route) => route.EditionStatus).Count();
            return numOfNodesIn == 1 ? _freeRoutes.Find(route => route.EditionStatus) : null;
        }

        public FreeRouteController GetFrcFromRouteId(int routeId)
        {
            return _freeRoutes.Find(x => x.routeData.id == routeId);
        }

        public FreeRouteController GetSelectedRoute()
        {
            return GetFrcFromSelectedNodeTransform();
        }

        /// <summary>
        /// The route id is the last underscore-separated part of the node's GameObject name, so
        /// "a_3_b_7" gives 7. It returns -1 and logs when nothing is selected, and int.Parse throws
        /// if that part is not numeric.
        /// </summary>
        public int GetRouteIdFromSelectedNode()
        {
            if (_selectedNode == null)
            {
                Debug.LogError("No node selected");
                return -1;
            }
            string[] tmp = _selectedNode.gameObject.name.Split('_');
            int id = int.Parse(tmp[tmp.Length - 1]);
            return id;
        }

        /// <summary>
        /// The node id is the second underscore-separated part of the name, so "a_3_b_7" gives 3.
        /// </summary>
        public int GetNodeIdFromSelectedNode()
        {
            if (_selectedNode == null)
            {
                Debug.LogError("No node selected");
                return -1;
            }
            string[] tmp = _selectedNode.gameObject.name.Split('_');
            int id = int.Parse(tmp[1]);
            return id;
        }

		//Return the FreeRouteController that the selected FreeRouteNode belongs to
		public FreeRouteController GetFrcFromSelectedNodeTransform()
        {
            // The selected node's route id is recomputed for every route checked; with no
            // selection it is -1 and matches no route.
            FreeRouteController result = _freeRoutes.Find(route => route.routeData.id == GetRouteIdFromSelectedNode());
            return (result == null) ? null : result;
        }

        public void SetRouteName(FreeRouteController frc, string name)
        {
            frc.SetRouteName(name);
        }

        public void SetEntity(FreeRouteController frc, string entity)
        {
            frc.SetEntity(entity);
        }

        /// <summary>
        /// Like the other per-node setters, the node index comes from the selected node's name
        /// rather than from frc.
        /// </summary>
        public void SetLights(FreeRouteController frc, bool value)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetLights(index, value);
        }

        public void SetBackwardsLights(FreeRouteController frc, bool value)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetBackwardsLights(index, value);
        }

        public void SetBlinkerLights(FreeRouteController frc, int value)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetBlinkerLights(index, value);
        }

        public void SetBackwards(FreeRouteController frc, bool value)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetBackwards(index, value);
        }

        public void SetForceSpeedBool(FreeRouteController frc, bool value)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetForceSpeedBool(index, value);
        }

        public void SetForcedSpeed(FreeRouteController frc, float speed)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetForcedSpeed(index, speed);

            // Depending on the order in which these methods are called, it will be
            // reinitialized when needed or not (Order changes input panel!!)
            if (frc.routeData.extraEntities)
                frc.SetExtraEntitiesForTMModePlayRoute();
        }

        /// <summary>
        /// Initial speed is route-wide, so no node index is used; extra entities are reset to
        /// match.
        /// </summary>
        public void SetInitialSpeed(FreeRouteController frc, float speed)
        {
            frc.routeData.initialSpeed = speed;

            if (frc.routeData.extraEntities)
                frc.SetExtraEntitiesForTMModePlayRoute();
        }

        public void SetMaxSpeed(FreeRouteController frc, float speed)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetMaxSpeed(index, speed);
            if (frc.routeData.extraEntities)
                frc.SetExtraEntitiesForTMModePlayRoute();
        }

        public void SetAcceleration(FreeRouteController frc, float accel)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetAcceleration(index, accel);
            if (frc.routeData.extraEntities)
                frc.SetExtraEntitiesForTMModePlayRoute();
        }

        public void SetBrakeIntensity(FreeRouteController frc, float brake)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetBrakeIntensity(index, brake);
        }
        public void SetLoop(FreeRouteController frc, bool value)
        {
            frc.routeData.loop = value;
        }

        public void SetChased(FreeRouteController frc, bool value)
        {
            frc.routeData.chased = value;
        }

        /// <summary>
        /// When set, the entity is drawn at random: vehicles use the route's randomization list and
        /// other characters use RandomVehicleList.TYPES. When cleared, the entity reverts to the
        /// first character option whose type equals the default free-route entity type.
        /// </summary>
        public void SetExtraEntitiesRandomize(FreeRouteController frc, bool value)
        {
            frc.routeData.extraEntityRandomize = value;

            if (value)
            {
                string entity = frc.GetRandomEntityName(frc.character.type,
                    frc.character.isVehicle ? frc.routeData.extraEntitiesRandomizeList : RandomVehicleList.TYPES);
                frc.SetEntity(entity);
                frc.SetExtraEntitiesForTMModePlayRoute();
            }
            else
            {
                string entity = _settings.characterOptions.FirstOrDefault(option => option.Value.Item2 == _settings.routeDefaultSettings.FreeRouteEntityType).Value.Item1;
                frc.SetEntity(entity);
            }
        }

        public void SetExtraEntitiesSecRandomizePercentage(FreeRouteController frc, int value)
        {
            frc.routeData.extraEntitySecRandomizePercentage = value;
        }

        public void SetExtraEntity(FreeRouteController frc, bool value)
        {
            frc.routeData.extraEntities = value;

            if (value)
                frc.SetExtraEntitiesForTMModePlayRoute();
        }

        /// <summary>
        /// Exact float comparison; extra entities are reset only when the value really changes.
        /// </summary>
        public void SetExtraEntitySeconds(FreeRouteController frc, float seconds)
        {
            if (frc.routeData.extraEntitySeconds != seconds)
            {
                frc.routeData.extraEntitySeconds = seconds;
                frc.SetExtraEntitiesForTMModePlayRoute();
            }
        }

        /// <summary>
        /// The int comes from UI and is cast to RandomVehicleList; a new random entity is picked
        /// only when the list changes.
        /// </summary>
        public void SetExtraEntitiesRandomizationListOption(FreeRouteController frc, int value)
        {
            if ((int)frc.routeData.extraEntitiesRandomizeList != value)
            {
                frc.routeData.extraEntitiesRandomizeList = (RandomVehicleList)value;
                string entity = frc.GetRandomEntityName(frc.character.type,
                    frc.character.isVehicle ? frc.routeData.extraEntitiesRandomizeList : RandomVehicleList.TYPES);
                frc.SetEntity(entity);
            }
        }

        public void SetPassive(FreeRouteController frc, bool value)
        {
            int index = GetNodeIdFromSelectedNode();
            frc.SetPassive(index, value);
        }

        /// <summary>
        /// Skips null, then removes the object immediately instead of at the end of the frame.
        /// </summary>
        public void Destroy(GameObject go)
        {
            if (go != null)
                DestroyImmediate(go);
        }

        /// <summary>
        /// Copies the previous node's data onto the selected node while keeping the selected node's
        /// own position.
        /// </summary>
        public void SetSelectedDataAsPreviousNode()
        {
            int index = GetNodeIdFromSelectedNode();

            FreeRouteController frc = GetFrcFromSelectedNodeTransform();
            Vector3 position = frc.routeData.nodes[index].NodePos;
            frc.routeData.nodes[index].Clone(frc.routeData.nodes[index - 1], position);

        }

        /// <summary>
        /// Closes the free-route options canvas first, then writes each tracked script to the
        /// exercise folder and refreshes its hash. Routes that no longer have scripts are dropped
        /// from both maps.
        /// </summary>
        public void SaveFreeRouteScripts()
        {
            if (_tmEditorSceneService.ItemOptionsPanel != null &&
                _tmEditorSceneService.ItemOptionsPanel is FreeRoutePanelController)
            {
                DestroyImmediate(_tmEditorSceneService.ItemOptionsPanel.GetComponentInParent<EditFreeRoutesCanvas>()
                    .gameObject);
            }

            if (_freeRoutes.Count > 0)
            {
                string exerciseName = Path.GetFileName(trainingManagerGlobalService.ExercisePath);
                // The keys are copied with ToList because entries are removed inside the loop;
                // removing while enumerating Keys directly would throw.
                foreach (int routeId in _routeIdsWithMojoScripts.Keys.ToList())
                {

                    FreeRouteController freeRouteController = GetFrcFromRouteId(routeId);
                    if (freeRouteController.routeData.Scripts.Count > 0)
                    {
                        foreach (var script in freeRouteController.routeData.Scripts)
                        {
                            // The route's one stored text is written to every script file the
                            // route lists.
                            string scriptValue = _routeIdsWithMojoScripts[routeId];
                            FileIO.WriteScript(scriptValue, exerciseName, script.FileName);
                            ScriptLastHashes[routeId] = ScriptHashChecker.StringHashCode(FileIO.PathTo(exerciseName, script.FileName));
                        }
                    }
                    else
                    {
                        _routeIdsWithMojoScripts.Remove(routeId);
                        ScriptLastHashes.Remove(routeId);
                    }
                }
            }
        }

        public void DebugLogNearestPointAndPercentage(Vector3 point)
        {
            // Uses only the first route in the list.
            FreeRouteController firstFreeRoute = _freeRoutes[0];
            firstFreeRoute.DebugLogNearestPointAndPercentage(point);
        }

        /// <summary>
        /// Insertion happens only when no other editor item is selected. Edit mode is switched on
        /// just for the insertion and left off afterwards.
        /// </summary>
        public void InsertNodeInPoint(FreeRouteController frc, Vector3 clickedPoint)
        {
            if (!_tmEditorSceneService.IsItemSelected())
            {
                frc.EditionStatus = true;
                frc.InsertNodeInPoint(clickedPoint);
                frc.EditionStatus = false;
            }
        }

        /// <summary>
        /// Information popup: the confirm action does nothing and cancel closes it.
        /// </summary>
        public void ShowPopUp(string title, string subtitle)
        {
            _tmRuntimeDialog.ShowDialog(title, subtitle, "", () => { }, _tmRuntimeDialog.Close);
        }

        /// <summary>
        /// Called when gizmo manipulation ends. It re-enables node clicks and both input maps, and
        /// recomputes the character start pose when node 0 or 1 was the one handled.
        /// </summary>
        public void OnResolveGizmo(IInputMapService inputMapService)
        {
            _selectedNode.SetNodeUIClickable(true);
            inputMapService.SetKeyboardMapEnabled(true);
            inputMapService.SetMouseMapEnabled(true);

            if(_selectedNode.Id == 0 || _selectedNode.Id == 1) GetSelectedRoute().SetCharacterInitPosAndRot();
        }


        public void SetRouteLineRendererEnabled(FreeRouteController frc, bool enabled)
        {
            // Disabled routes are drawn at 20% opacity instead of hidden.
            float alpha = enabled ? 1.0f : 0.2f;

            // Color is a struct, so the alpha is set on a copy that must be assigned back to the
            // material below.
            var color = _lineRenderers[frc.routeData.id]._unityEngineLineRender.material.color;
            color.a = alpha;

            _lineRenderers[frc.routeData.id]._unityEngineLineRender.material.color = color;
        }

        /// <summary>
        /// True only when exactly one route in the exercise has this name, so an absent name also
        /// returns false.
        /// </summary>
        public bool Unique(string name)
        {
            int count = 0;
            foreach (FreeRouteController routeController in trainingManagerGlobalService.Exercise.TrainingManagerExercise.FreeRoutes)
            {
                if (routeController.routeData.name.Equals(name))
                    count++;
            }
            if (count != 1)
                return false;
            return true;
        }

        /// <summary>
        /// Parses every non-empty script and returns false at the first one with any parse error.
        /// </summary>
        public bool IsScriptsCodeOK()
        {
            foreach (var script in _routeIdsWithMojoScripts.Values)
            {
                if (script != string.Empty)
                {
                    var report = ParseReporter.Report(script);
                    var listOfErrors = report.GetAllErrors();
                    if (listOfErrors.Count > 0)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The name check runs first and returns 14 on any duplicate route name; script errors
        /// return 23, and 0 means no error.
        /// </summary>
        public int Validate()
        {
            foreach (var route in trainingManagerGlobalService.Exercise.TrainingManagerExercise.FreeRoutes)
            {
                if (!Unique(route.routeData.name))
                {
                    return 14; // ID error 14
                }
            }
            if (!IsScriptsCodeOK())
            {
                return 23; // ID error 23
            }
            return 0; //No error
        }

        /// <summary>
        /// Finds the route by matching script text, so when two routes hold identical text the
        /// first dictionary entry wins.
        /// </summary>
        private string getFirstRouteNameFromScript(string script)
        {
            var routeId = _routeIdsWithMojoScripts.First(route =>  route.Value == script).Key;
            var routeName = _freeRoutes.FirstOrDefault(route => route.routeData.id == routeId).routeData.name;

            if (string.IsNullOrEmpty(routeName))
                Debug.LogError($"Unexpected error, did not find route for script: {script}, and routeId: {routeId}");

            return routeName;
        }  

        /// <summary>
        /// Same scan as IsScriptsCodeOK, but returns the name of the route whose script fails
        /// first, or an empty string when all parse.
        /// </summary>
        public string FirstWrongItem()
        {
            foreach (var script in _routeIdsWithMojoScripts.Values)
            {
                if (script != string.Empty)
                {
                    var report = ParseReporter.Report(script);
                    var listOfErrors = report.GetAllErrors();
                    if (listOfErrors.Count > 0)
                    {
                        var firstRouteName = getFirstRouteNameFromScript(script);
                        return firstRouteName;
                    }
                }
            }
            return string.Empty;
        }
 
        /// <summary>
        /// Registers a TMScript named "{baseName}_{routeId}_OnHit" in the exercise's folder, so
        /// route 5 with base name B gives B_5_OnHit. The text is stored under the route id,
        /// replacing any earlier text for that route.
        /// </summary>
        public void UpdateMojoScriptsInManager(FreeRouteController route, string script)
        {

            string scriptValue = script;
            string scriptMethodName = "OnHit";
            string exerciseName = Path.GetFileName(trainingManagerGlobalService.ExercisePath);
            string fileName = $"{_settings.routeDefaultSettings.baseName}_{route.routeData.id}_{scriptMethodName}";

            TMScript freeRouteSript = new TMScript { MethodName = scriptMethodName, FileName = fileName, Folder = exerciseName };
            route.routeData.Scripts.AddWithCheck(freeRouteSript);
            _routeIdsWithMojoScripts[route.routeData.id] = script;
        }
    }
}
