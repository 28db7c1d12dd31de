// Stand-in for UnityEngine.UI.GridLayoutGroup: the constraint count is kept; children are not laid out (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] protected int m_ConstraintCount = 2;

        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = Mathf.Max(1, value); }
    }
}
