using RouteCreator;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// A node of a circuit line in the editor's scene, named "Node_&lt;index&gt;_&lt;line id&gt;". Its
/// icon (a canvas above the ground) shows whether it starts, ends or continues the line; a
/// click on it selects it and opens the node's panel, unless a gizmo is moving it.
/// </summary>
public class TmCircuitLineNode : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// How high the icon stands above the node, in metres, and its size for each metre of the
    /// line's width.
    /// </summary>
    private const float IconHeight = 0.5f;
    private const float IconSizePerWidth = 0.01f;

    [SerializeField] private Sprite firstSprite = null;
    [SerializeField] private Sprite innerSprite = null;
    [SerializeField] private Sprite lastSprite = null;

    [Inject] private TrainingManagerEditorCircuitLinesManager _manager = null;

    private Canvas _canvas;
    private Image _icon;
    private bool _clickable = true;

    public CircuitLineController Line;
    public Vector3 Nodepos;
    public bool IsPartOfLineRenderPath;
    public Vector3 pixelCoorsMousePosOnClick;

    private void Awake()
    {
        _canvas = new GameObject("NodeUI").AddComponent<Canvas>();
        _canvas.transform.SetParent(transform, false);
        _icon = _canvas.gameObject.AddComponent<Image>();
    }

    public bool IsTheFirst() => Line.lineData.nodes.IndexOf(this) == 0;

    public bool IsTheLast() => Line.lineData.nodes.IndexOf(this) == Line.lineData.nodes.nodeCount - 1;

    public void SetNodeSprites() => _icon.sprite = IsTheFirst() ? firstSprite : IsTheLast() ? lastSprite : innerSprite;

    public void MoveUp() => _canvas.transform.localPosition = Vector3.up * IconHeight;

    public void SizeSet() => _canvas.transform.localScale = Vector3.one * (Line.lineData.LineWidth * IconSizePerWidth);

    /// <summary>
    /// The icon of a node after the first turns to point along the line, from the node before.
    /// </summary>
    public void SetNodeUITransform()
    {
        int index = Line.lineData.nodes.IndexOf(this);
        Vector3 direction = Nodepos - Line.lineData.nodes[index - 1].Nodepos;
        direction.y = 0f;
        if (direction != Vector3.zero) _canvas.transform.rotation = Quaternion.LookRotation(direction);
    }

    public void SetNodeUIClickable(bool clickable) => _clickable = clickable;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_clickable || eventData.button != PointerEventData.InputButton.Left) return;
        pixelCoorsMousePosOnClick = Input.mousePosition;
        _manager._selectedNode = this;
        _manager.ShowNodePanel();
    }
}
