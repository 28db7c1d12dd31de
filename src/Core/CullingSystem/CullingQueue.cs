/*
 * Spreads deferred work over frames. Callers enqueue an owner-tagged action at a priority into
 * either the main queue set or the reflection-probe queue set. A coroutine started by Initialize
 * runs up to itemsPerFrame main actions and one probe action each frame, always taking HIGH before
 * MEDIUM before LOW. Initialize must run before any Enqueue call, and Release empties both sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utilities;

namespace Core.CullingSystem
{
    public class CullingQueue : MonoBehaviour
    {
        /// <summary>
        /// This limit applies only to the main queues. The reflection queues always get one action
        /// per frame.
        /// </summary>
        [SerializeField] private int itemsPerFrame = 5;

        private Dictionary<Priority,Queue<QueueItem>> queues = new Dictionary<Priority, Queue<QueueItem>>();
        private Dictionary<Priority,Queue<QueueItem>> reflectionQueues = new Dictionary<Priority, Queue<QueueItem>>();

        #region Public Methods
        public void Initialize()
        {
            // There is one queue per Priority value in each set. Calling Initialize twice without
            // a Release in between makes Dictionary.Add throw on the duplicate keys.
            foreach (Priority priority in Enum.GetValues(typeof(Priority)))
            {
                queues.Add(priority, new Queue<QueueItem>());
                reflectionQueues.Add(priority, new Queue<QueueItem>());
            }
            
            StartCoroutine(Execute());
        }

        /// <summary>
        /// Stops the worker and drops all pending items; Enqueue after this throws because the
        /// dictionaries are empty until Initialize runs again.
        /// </summary>
        public void Release()
        {
            // This also stops the Execute coroutine, so nothing still pending will run.
            StopAllCoroutines();
            foreach (Priority priority in Enum.GetValues(typeof(Priority)))
            {
                queues[priority].Clear();
                reflectionQueues[priority].Clear();
                queues[priority] = null;
                reflectionQueues[priority] = null;
            }
            queues.Clear();
            reflectionQueues.Clear();
        }

        public void Enqueue(object owner, Action action, Priority priority)
        {
            QueueItem item = new QueueItem(owner, action);
            // The same-priority check comes first, so a duplicate keeps its place in line.
            // Otherwise equal items are dropped from HIGH, MEDIUM and LOW, and the new item joins
            // the back of the requested queue. For example, an item waiting in LOW that is
            // enqueued again as HIGH moves to HIGH.
            if (AlreadyEnqueued(queues, priority, item)) return;
            ClearItem(queues, item);
            EnqueueItemAt(queues,item,priority);
        }
        
        public void EnqueueProbe(object owner, Action action, Priority priority)
        {
            QueueItem item = new QueueItem(owner, action);
            if (AlreadyEnqueued(reflectionQueues, priority, item)) return;
            ClearItem(reflectionQueues, item);
            EnqueueItemAt(reflectionQueues, item, priority);
        }
        
        #endregion

        #region Enqueue Methods

        private bool AlreadyEnqueued(Dictionary<Priority,Queue<QueueItem>> queueToUse, Priority priority, QueueItem item)
        {
            return queueToUse[priority].Contains(item);
        }
        
        private void EnqueueItemAt(Dictionary<Priority, Queue<QueueItem>> queueToUse, QueueItem item, Priority priority)
        {
            queueToUse[priority].Enqueue(item);
        }
        #endregion

        #region Dequeue Methods

        private QueueItem Dequeue(Dictionary<Priority, Queue<QueueItem>> queueToUse)
        {
            // Priority is strict: a LOW item runs only in a slot where HIGH and MEDIUM are both
            // empty.
            QueueItem queueItem = DequeueFrom(queueToUse,Priority.HIGH);
            if (queueItem == null)
            {
                queueItem = DequeueFrom(queueToUse,Priority.MEDIUM);
            }

            if (queueItem == null)
            {
                queueItem = DequeueFrom(queueToUse,Priority.LOW);
            }

            return queueItem;
        }

        private QueueItem DequeueFrom(Dictionary<Priority, Queue<QueueItem>> queueToUse, Priority priority)
        {
            // Returns null for an empty queue instead of letting Queue.Dequeue throw.
            return queueToUse[priority].Count == 0 ? null : queueToUse[priority].Dequeue();
        }
        #endregion

        #region Clear Methods

        private void ClearItem(Dictionary<Priority, Queue<QueueItem>> queueToUse, QueueItem item)
        {
            ClearItemFrom(queueToUse, item, Priority.HIGH);
            ClearItemFrom(queueToUse, item, Priority.MEDIUM);
            ClearItemFrom(queueToUse, item, Priority.LOW);
        }

        private void ClearItemFrom(Dictionary<Priority, Queue<QueueItem>> queueToUse, QueueItem item, Priority priority)
        {
            Utilities.Utilities.RemoveItem(queueToUse[priority], item);
        }
        #endregion

        #region Coroutines

        private IEnumerator Execute()
        {
            while (true)
            {
                // When the queues are empty, Dequeue yields null, so an idle frame still loops
                // itemsPerFrame times without effect. An exception thrown by an action ends this
                // coroutine.
                for (int i = 0; i < itemsPerFrame; i++)
                {
                    QueueItem item = Dequeue(queues);
                    item?.Action.Invoke();
                }

                // Probe work is capped at one action per frame, separately from the main budget.
                QueueItem reflectionItem = Dequeue(reflectionQueues);
                reflectionItem?.Action.Invoke();
                
                yield return null;
            }
        }
        #endregion


    }


}
