using System;

namespace Core.CullingSystem
{
    /// <summary>
    /// A queued culling action. Items are equal when they have the same owner, so an owner is
    /// queued at most once.
    /// </summary>
    public class QueueItem
    {
        private readonly object owner;

        public Action Action { get; private set; }

        public QueueItem(object owner, Action action)
        {
            this.owner = owner;
            Action = action;
        }

        public override bool Equals(object obj)
        {
            return obj is QueueItem other && Equals(owner, other.owner);
        }

        public override int GetHashCode()
        {
            return owner == null ? 0 : owner.GetHashCode();
        }
    }
}
