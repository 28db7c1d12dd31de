using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The training manager editor's scene: the items placed in it, the gizmos that move, turn and
    /// scale them, the open item panel, and the script opened in an outside editor, whose changes
    /// it brings back into the script's field.
    /// </summary>
    public interface ITrainingManagerEditorSceneService
    {
        void StartCheckingHash(string scriptPath, TMPro.TMP_InputField field);
        PanelController ItemOptionsPanel { get; set; }
        bool GizmoShowing { get; }
        bool IsItemSelected();
        void ShowMoveGizmo(GameObject item);
        void ShowRotationGizmo(GameObject item);
        void ShowScaleGizmo(GameObject item);
        void CreateSelectedItem(Vector3 position);
        GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 position);
        void Execute(CreateItemCommand command);
        void DeleteItem(GameObject item, TMItemType type, string guid = "");
    }
}
