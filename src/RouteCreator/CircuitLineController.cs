using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    /// <summary>
    /// A circuit line of the exercise editor; the exercise document keeps a list of them. Its
    /// nodes are clicked into the scene while it is under edit; when it leaves edit its floor path
    /// (the ground under the nodes, a point a metre) is rebuilt and drawn by its line renderer, and
    /// its nodes' settings are kept for saving.
    /// </summary>
    public class CircuitLineController
    {
        public class LineControllerFactory : Factory<Vector3, CircuitLineController>
        {
        }

        /// <summary>
        /// How far apart the floor path's points are, in metres, and how high above the ground
        /// they are drawn.
        /// </summary>
        private const float FloorPathStep = 1f;
        private const float FloorPathHeight = 0.05f;

        [Inject] private TrainingManagerEditorCircuitLinesManager _manager = null;
        [Inject] private DiContainer _container = null;

        private bool _editionStatus;

        [XmlElement("lineData")]
        public CircuitLineData lineData { get; set; } = new CircuitLineData();

        [XmlIgnore]
        public List<Vector3> _floorPath;

        [XmlIgnore]
        public bool _isRouteSetFromSerialized;

        /// <summary>
        /// Under edit, a click in the scene adds a node; leaving edit closes the line.
        /// </summary>
        [XmlIgnore]
        public bool EditionStatus
        {
            get => _editionStatus;
            set
            {
                bool closing = _editionStatus && !value;
                _editionStatus = value;
                if (closing && lineData.nodes.nodeCount >= 2) OnLineClosed();
            }
        }

        public void Initialize()
        {
            lineData.nodes = new CircuitLineData.Nodes();
        }

        public void InitCreatedFromFactoryCircuitLine(Vector3 initPos)
        {
            int id = _manager.GetAvailableLineNameId();
            lineData.Id = id;
            lineData.Name = "CircuitLine_" + id;
            Initialize();
            _editionStatus = true;
            CreateCircuitLineNode(initPos);
        }

        public void CreateCircuitLineNode(Vector3 pos)
        {
            if (!EditionStatus) return;
            var node = NewNode(pos, lineData.nodes.nodeCount, true);
            lineData.nodes.Add(node);
            lineData.nodes.SetDirty();
            if (lineData.nodes.nodeCount > 1)
            {
                node.SetNodeSprites();
                node.MoveUp();
                node.SizeSet();
                lineData.nodes[lineData.nodes.nodeCount - 2].SetNodeSprites();
            }
            Debug.Log("Training manager editor: " + lineData.Name + " node " + node.name + " at " + pos);
        }

        public void InitializeCircuitLineNode(Vector3 pos, int id, int lineId, CircuitLineNodeSettings settings)
        {
            if (!EditionStatus) return;
            var node = NewNode(pos, id, settings.IsPartOfLineRenderPath);
            lineData.nodes.Add(node);
            node.SetNodeSprites();
            node.MoveUp();
            node.SizeSet();
        }

        private TmCircuitLineNode NewNode(Vector3 pos, int id, bool partOfRenderPath)
        {
            var node = _container.InstantiateComponentOnNewGameObject<TmCircuitLineNode>(NodeName(id));
            node.Line = this;
            node.transform.position = pos;
            node.Nodepos = pos;
            node.IsPartOfLineRenderPath = partOfRenderPath;
            return node;
        }

        private string NodeName(int index) => "Node_" + index + "_" + lineData.Id;

        /// <summary>
        /// A node goes in between the two nodes of the segment nearest the point.
        /// </summary>
        public void InsertNodeInPoint(Vector3 point)
        {
            var nodes = lineData.nodes;
            if (nodes.nodeCount < 2) return;
            int segment = Enumerable.Range(0, nodes.nodeCount - 1)
                .OrderBy(i => Vector3.Distance(point, NearestOnSegment(nodes[i].Nodepos, nodes[i + 1].Nodepos, point))).First();
            var node = NewNode(point, segment + 1, true);
            nodes.Insert(segment + 1, node);
            RenameNodes();
            nodes.SetDirty();
        }

        public void DeleteNode(TmCircuitLineNode node)
        {
            lineData.nodes.Remove(node);
            RenameNodes();
            lineData.nodes.SetDirty();
            Debug.Log("Training manager editor: " + lineData.Name + " node deleted, " + lineData.nodes.nodeCount + " left");
            OnLineClosed();
        }

        private void RenameNodes()
        {
            for (int i = 0; i < lineData.nodes.nodeCount; i++) lineData.nodes[i].name = NodeName(i);
        }

        /// <summary>
        /// The nodes' settings are kept for saving and, when a node changed, the floor path is
        /// rebuilt along the nodes that are part of the render path, each point dropped onto the
        /// ground below it.
        /// </summary>
        public void OnLineClosed()
        {
            lineData.nodeSettingsSerializable = lineData.nodes.Select((node, i) => new CircuitLineNodeSettings
            {
                Id = i, BelongingLineId = lineData.Id, Nodepos = node.Nodepos, IsPartOfLineRenderPath = node.IsPartOfLineRenderPath
            }).ToList();
            if (lineData.nodes.IsDirty || _floorPath == null)
            {
                var corners = lineData.nodes.Where(node => node.IsPartOfLineRenderPath).Select(node => node.Nodepos).ToList();
                _floorPath = new List<Vector3>();
                for (int i = 0; i < corners.Count; i++)
                {
                    if (i == 0) { _floorPath.Add(Floor(corners[0])); continue; }
                    int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(corners[i - 1], corners[i]) / FloorPathStep));
                    for (int s = 1; s <= steps; s++) _floorPath.Add(Floor(Vector3.Lerp(corners[i - 1], corners[i], (float)s / steps)));
                }
                lineData.nodes.IsDirty = false;
            }
            LineRendererTMModeSet();
            Debug.Log("Training manager editor: " + lineData.Name + " closed with " + lineData.nodes.nodeCount + " nodes, " + Length().ToString("0.00") + " m, width " + lineData.LineWidth + ", alpha " + lineData.LineColor.a);
        }

        private Vector3 Floor(Vector3 point)
        {
            if (Physics.Raycast(point + Vector3.up * 100f, Vector3.down, out RaycastHit hit, 200f, _manager.groundLayerMask))
                return hit.point;
            return point;
        }

        private float Length()
        {
            float length = 0f;
            for (int i = 1; i < _floorPath.Count; i++) length += Vector3.Distance(_floorPath[i - 1], _floorPath[i]);
            return length;
        }

        /// <summary>
        /// The line's renderer (made the first time) draws the floor path just above the ground, in
        /// the line's width and colour.
        /// </summary>
        public void LineRendererTMModeSet()
        {
            if (!_manager._lineRenderers.TryGetValue(lineData.Id, out CircuitLineRenderer renderer))
            {
                renderer = new GameObject(lineData.Name).AddComponent<CircuitLineRenderer>();
                renderer._unityEngineLineRender = renderer.gameObject.AddComponent<LineRenderer>();
                renderer._unityEngineLineRender.material = new Material((Shader)null) { color = lineData.LineColor };
                _manager._lineRenderers[lineData.Id] = renderer;
            }
            var line = renderer._unityEngineLineRender;
            line.positionCount = _floorPath.Count;
            line.SetPositions(_floorPath.Select(point => point + Vector3.up * FloorPathHeight).ToArray());
            line.startWidth = lineData.LineWidth;
            line.endWidth = lineData.LineWidth;
        }

        public void OnDrawGizmos()
        {
            for (int i = 1; i < lineData.nodes.nodeCount; i++)
                Gizmos.DrawLine(lineData.nodes[i - 1].Nodepos, lineData.nodes[i].Nodepos);
        }

        /// <summary>
        /// Logs the floor path's point nearest the given one and how far along the line it lies.
        /// </summary>
        public void DebugLogNearestPointAndPercentage(Vector3 point)
        {
            if (_floorPath == null || _floorPath.Count == 0) return;
            int nearest = Enumerable.Range(0, _floorPath.Count).OrderBy(i => Vector3.Distance(point, _floorPath[i])).First();
            float along = 0f;
            for (int i = 1; i <= nearest; i++) along += Vector3.Distance(_floorPath[i - 1], _floorPath[i]);
            float length = Length();
            Debug.Log(lineData.Name + ": nearest point " + _floorPath[nearest] + ", " + (length > 0f ? along / length * 100f : 0f).ToString("0.0") + "%");
        }

        private static Vector3 NearestOnSegment(Vector3 a, Vector3 b, Vector3 point)
        {
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude) : 0f;
            return a + ab * t;
        }
    }
}
