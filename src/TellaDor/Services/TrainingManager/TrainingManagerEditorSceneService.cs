using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using TrainingManager;
using UnityEngine;
using MojoSharp.IO;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The training manager editor's scene. It places the items of the exercise being edited: a
    /// copy of the item's prefab named "&lt;prefab&gt;_&lt;id&gt;", whose option panel stores the item in
    /// the exercise, and deletes them again. It keeps the open item panel (a click in the scene
    /// closes it), shows the gizmo that moves, turns or scales an item while the mouse button is
    /// held (the item's panel stores the new pose when the button is released), and, while the add-item menu stays open after
    /// an item was added, a click in the scene places another one where the pointer meets the
    /// ground; where it meets nothing, nothing is placed. A script opened in an outside editor is
    /// brought back into its field whenever its file changes.
    /// </summary>
    public class TrainingManagerEditorSceneService : MonoBehaviour, ITrainingManagerEditorSceneService, ISceneService
    {
        private enum Gizmo { Move, Rotation, Scale }

        /// <summary>
        /// How far a click in the scene looks for the ground, as the item panels do.
        /// </summary>
        private const float PlacementRayLength = 500f;

        /// <summary>
        /// How often, in seconds, the scripts opened outside are read again.
        /// </summary>
        private const float ScriptCheckPeriod = 1f;

        /// <summary>
        /// How far the rotation gizmo turns the item, in degrees, and how much the scale gizmo
        /// grows it, for each pixel the pointer travels to the right.
        /// </summary>
        private const float DegreesPerPixel = 0.5f;
        private const float ScalePerPixel = 0.002f;

        [Inject] private ITrainingManagerEditorGlobalService globalService = null;
        [Inject] private DiContainer container = null;
        [Inject] private AddItemController addItemController = null;
        [Inject] private TMRuntimeMenu runtimeMenu = null;
        [Inject] private IInputMapService inputMapService = null;
        [Inject] private ITmEditorCameraService cameraService = null;

        private PanelController itemOptionsPanel;
        private GameObject gizmoTarget;
        private Gizmo gizmo;
        private Vector3 lastPointer;
        private GameObject selectedPrefab;
        private TMItemType selectedType;
        private readonly Dictionary<TMP_InputField, (string path, string text)> checkedScripts = new Dictionary<TMP_InputField, (string, string)>();
        private float nextScriptCheck;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed
        {
            add { }
            remove { }
        }

        private TrainingManagerEditorGlobalService Editor => (TrainingManagerEditorGlobalService)globalService;

        /// <summary>
        /// The item or route panel that is open. Opening another one closes it.
        /// </summary>
        public PanelController ItemOptionsPanel
        {
            get => itemOptionsPanel;
            set
            {
                if (itemOptionsPanel != null && itemOptionsPanel != value) itemOptionsPanel.EnablePanel(false);
                itemOptionsPanel = value;
            }
        }

        public bool GizmoShowing => gizmoTarget != null;

        /// <summary>
        /// The editor starts a new exercise unless one is already being edited.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (Editor.Exercise == null)
            {
                Editor.NewExercise();
                Debug.Log("Training manager editor: new exercise");
            }
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            checkedScripts.Clear();
            IsServiceReady = false;
        }

        /// <summary>
        /// The item last added is chosen for placing while the add-item menu or one of its panels
        /// is open.
        /// </summary>
        public bool IsItemSelected()
        {
            return selectedPrefab != null && addItemController.GetComponentsInChildren<PanelController>(true).Any(panel => panel.PanelEnabled());
        }

        public void Execute(CreateItemCommand command)
        {
            command.Execute();
            selectedPrefab = command.Prefab;
            selectedType = command.Type;
        }

        public void CreateSelectedItem(Vector3 position)
        {
            Execute(new CreateItemCommand(selectedPrefab, selectedType, position, this));
        }

        /// <summary>
        /// Adds the item to the exercise under the next free id of its kind and places its copy of
        /// the prefab, which its option panel then stores.
        /// </summary>
        public GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 position)
        {
            int id = NextId(type);
            string name = prefab.name + "_" + id;
            Quaternion rotation = prefab.transform.rotation;
            switch (type)
            {
                case TMItemType.Asset:
                    Editor.TMAssetsManager.AddOrModify(new TMAsset { Id = id, Name = name, Prefab = prefab.name, Guid = Guid.NewGuid().ToString(), Position = position, Angle = rotation.eulerAngles, Size = prefab.transform.localScale, Enabled = true });
                    break;
                case TMItemType.LogSimAsset:
                    Editor.TMLogSimAssetsManager.AddOrModify(new TMLogSimAsset { Id = id, Name = name, Prefab = prefab.name, Guid = Guid.NewGuid().ToString(), Position = position, Angle = rotation.eulerAngles, Enabled = true });
                    break;
                case TMItemType.Pallet:
                    Editor.TMPalletsManager.AddOrModify(new TMPallet { Id = id, Name = name, Enabled = true, Position = position, Angle = rotation.eulerAngles });
                    break;
                case TMItemType.SpawnPoint:
                    Editor.TMSpawnPointsManager.AddOrModify(new TMSpawnPoint { Id = id, Name = name, Position = position, Angle = rotation.eulerAngles, Enabled = true });
                    break;
                case TMItemType.Trigger:
                    Editor.TMTriggersManager.AddOrModify(new TMTrigger { Id = id, Name = name, Position = position, Angle = rotation.eulerAngles, Size = prefab.transform.localScale, Enabled = true, Visible = true });
                    break;
            }

            GameObject item = Instantiate(prefab, position, rotation);
            item.name = name;
            container.InjectGameObject(item);
            ItemController controller = item.GetComponentInChildren<ItemController>(true);
            controller.gameObject.name = name;
            if (controller is AssetController asset) asset.Asset = Editor.TMAssetsManager.GetItem(id);
            if (controller is LogSimAssetController logSimAsset) logSimAsset.LogSimAsset = Editor.TMLogSimAssetsManager.GetItem(id);
            controller.InitItem();
            controller.AddItemToXML();
            Debug.Log("Training manager editor: placed " + name + " (" + type + ") at " + position);
            return item;
        }

        /// <summary>
        /// Takes the item out of the exercise through its option panel and out of the scene.
        /// </summary>
        public void DeleteItem(GameObject item, TMItemType type, string guid = "")
        {
            ItemController controller = item.GetComponentInChildren<ItemController>(true);
            if (controller == itemOptionsPanel) CloseItemOptionsPanel();
            if (item == gizmoTarget) HideGizmo();
            controller.DeleteItemFromXML();
            Destroy(item);
            Debug.Log("Training manager editor: deleted " + item.name + " (" + type + ")");
        }

        public void ShowMoveGizmo(GameObject item) => ShowGizmo(item, Gizmo.Move);

        public void ShowRotationGizmo(GameObject item) => ShowGizmo(item, Gizmo.Rotation);

        public void ShowScaleGizmo(GameObject item) => ShowGizmo(item, Gizmo.Scale);

        public void StartCheckingHash(string scriptPath, TMP_InputField field)
        {
            checkedScripts[field] = (scriptPath, FileIO.ReadScript(scriptPath));
        }

        /// <summary>
        /// The camera's keyboard and mouse maps are off while the gizmo drags the item.
        /// </summary>
        private void ShowGizmo(GameObject item, Gizmo kind)
        {
            gizmoTarget = item;
            gizmo = kind;
            inputMapService.SetKeyboardMapEnabled(false);
            inputMapService.SetMouseMapEnabled(false);
            Debug.Log("Training manager editor: " + kind.ToString().ToLower() + " gizmo on " + item.name);
        }

        private void HideGizmo()
        {
            gizmoTarget = null;
            inputMapService.SetKeyboardMapEnabled(true);
            inputMapService.SetMouseMapEnabled(true);
        }

        /// <summary>
        /// The item's panel stores the pose the gizmo left it in.
        /// </summary>
        private void ResolveGizmo()
        {
            ItemController controller = gizmoTarget.GetComponentInParent<ItemController>() ?? gizmoTarget.GetComponentInChildren<ItemController>(true);
            if (controller == null)
            {
                // A circuit line node: its line takes the new place (the lines manager's update).
                container.Resolve<TrainingManagerEditorCircuitLinesManager>().OnResolveGizmo(inputMapService);
                gizmoTarget = null;
                return;
            }
            switch (gizmo)
            {
                case Gizmo.Move: controller.MoveItem(); break;
                case Gizmo.Rotation: controller.RotateItem(); break;
                case Gizmo.Scale: controller.ScaleItem(); break;
            }
            Debug.Log("Training manager editor: " + controller.gameObject.name + " " + (gizmo == Gizmo.Move ? "moved to " + gizmoTarget.transform.position : gizmo == Gizmo.Rotation ? "turned to " + gizmoTarget.transform.eulerAngles : "scaled to " + gizmoTarget.transform.localScale));
            HideGizmo();
        }

        /// <summary>
        /// While the button is held, Move puts the item where the pointer's ray meets the ground
        /// (the item's own colliders left out), Rotate turns it about the vertical by the pointer's
        /// horizontal travel and Scale grows or shrinks it by that travel.
        /// </summary>
        private void DragGizmo()
        {
            Vector3 pointer = UnityEngine.Input.mousePosition;
            float travel = UnityEngine.Input.GetMouseButtonDown(0) ? 0f : pointer.x - lastPointer.x;
            lastPointer = pointer;
            Transform item = gizmoTarget.transform;
            switch (gizmo)
            {
                case Gizmo.Move:
                    Collider[] own = gizmoTarget.GetComponentsInChildren<Collider>().Where(c => c.enabled).ToArray();
                    foreach (Collider c in own) c.enabled = false;
                    if (Physics.Raycast(cameraService.GetCamera().ScreenPointToRay(pointer), out RaycastHit hit, PlacementRayLength, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Collide))
                        item.position = hit.point;
                    foreach (Collider c in own) c.enabled = true;
                    break;
                case Gizmo.Rotation: item.Rotate(new Vector3(0f, travel * DegreesPerPixel, 0f), Space.World); break;
                case Gizmo.Scale: item.localScale *= Mathf.Max(0.01f, 1f + travel * ScalePerPixel); break;
            }
        }

        private void CloseItemOptionsPanel()
        {
            itemOptionsPanel.EnablePanel(false);
            itemOptionsPanel = null;
            runtimeMenu.ShowObjectsPanel(true);
            inputMapService.SetKeyboardMapEnabled(true);
        }

        private void Update()
        {
            if (!IsServiceReady) return;
            if (GizmoShowing && UnityEngine.Input.GetMouseButtonUp(0)) ResolveGizmo();
            else if (GizmoShowing && UnityEngine.Input.GetKey(KeyCode.Mouse0)) DragGizmo();
            else if (!GizmoShowing && UnityEngine.Input.GetMouseButtonDown(0) && !runtimeMenu.IsAnyDevelopPanelOpen()) OnSceneClicked();
            if (checkedScripts.Count > 0 && Time.time >= nextScriptCheck) CheckScripts();
        }

        /// <summary>
        /// A click in the scene places the chosen item where the pointer meets the ground, or else
        /// closes the open item panel.
        /// </summary>
        private void OnSceneClicked()
        {
            if (IsItemSelected())
            {
                Camera camera = cameraService.GetCamera();
                Ray ray = camera.ScreenPointToRay(UnityEngine.Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hit, PlacementRayLength, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Collide))
                    CreateSelectedItem(hit.point);
                else
                    Debug.Log("Training manager editor: no ground under the pointer at " + (Vector2)UnityEngine.Input.mousePosition + ": " + selectedPrefab.name + " not placed");
            }
            else if (itemOptionsPanel != null)
            {
                CloseItemOptionsPanel();
            }
        }

        private void CheckScripts()
        {
            nextScriptCheck = Time.time + ScriptCheckPeriod;
            foreach (var field in checkedScripts.Keys.ToList())
            {
                var (path, text) = checkedScripts[field];
                string current = FileIO.ReadScript(path);
                if (current == text) continue;
                field.text = current;
                checkedScripts[field] = (path, current);
            }
        }

        private int NextId(TMItemType type)
        {
            TmExercise exercise = Editor.Exercise.TrainingManagerExercise;
            IEnumerable<int> ids;
            switch (type)
            {
                case TMItemType.Asset: ids = exercise.Assets.Select(a => a.Id); break;
                case TMItemType.LogSimAsset: ids = exercise.LogSimAssets.Select(a => a.Id); break;
                case TMItemType.Pallet: ids = exercise.Pallets.Select(p => p.Id); break;
                case TMItemType.SpawnPoint: ids = exercise.SpawnPoints.Select(s => s.Id); break;
                default: ids = exercise.Triggers.Select(t => t.Id); break;
            }
            return ids.DefaultIfEmpty(0).Max() + 1;
        }
    }
}
