// Test helper: the training manager editor's scene service, which the tree does not hold; it records what the panels ask of it.
using System.Collections.Generic;
using TellaDor.Services;
using TMPro;
using UnityEngine;

public class EditorScene : ITrainingManagerEditorSceneService
{
    public readonly List<string> Calls = new List<string>();
    public bool Selected;
    public PanelController ItemOptionsPanel { get; set; }
    public bool GizmoShowing { get; set; }
    public void StartCheckingHash(string scriptPath, TMP_InputField field) { }
    public bool IsItemSelected() => Selected;
    public void ShowMoveGizmo(GameObject item) => Calls.Add("Move " + item.name);
    public void ShowRotationGizmo(GameObject item) => Calls.Add("Rotate " + item.name);
    public void ShowScaleGizmo(GameObject item) => Calls.Add("Scale " + item.name);
    public void CreateSelectedItem(Vector3 position) => Calls.Add("CreateSelected " + position);
    /// <summary>
    /// Runs the command at once instead of recording it, so whatever the command does happens
    /// inside this call and leaves nothing in Calls.
    /// </summary>
    public void Execute(CreateItemCommand command) => command.Execute();
    public void DeleteItem(GameObject item, TMItemType type, string guid = "") => Calls.Add($"Delete {item.name} {type} {guid}");

    /// <summary>
    /// Records the request and also instantiates the prefab at the given position with no rotation,
    /// so the caller gets a live object back.
    /// </summary>
    public GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 position)
    {
        Calls.Add($"Create {prefab.name} {type} {position}");
        return Object.Instantiate(prefab, position, Quaternion.identity);
    }
}
