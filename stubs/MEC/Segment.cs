// Stand-in for MEC (More Effective Coroutines): the loop a Timing routine runs in.
namespace MovementEffects
{
    public enum Segment
    {
        Update,
        FixedUpdate,
        LateUpdate
    }
}
