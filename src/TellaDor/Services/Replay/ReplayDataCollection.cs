/*
 * Stores replay frames for one data type in two stages. While data loads, Add fills a sparse map
 * from frame index to keyframe. Then FinishTimeline or FinishTimelineEvents expands that map into
 * a dense list with one entry for each index from 0 to lastIndex. Get, TryGet, GetCurrentAndNext
 * and the bound used by GetNextValid all read that dense list, so one of the Finish methods must
 * run before them.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayDataCollection<T> where T : ReplayBaseData
	{
		private Dictionary<int, T> loadCollection;
        private List<T> timeLine;

		public ReplayDataCollection()
		{
            loadCollection = new Dictionary<int, T>();
		}

		public void Add(int index, T data)
		{
			loadCollection.Add(index, data);
		}

		public T Get(int index)
		{
			return timeLine[index];
		}

        /// <summary>
        /// Only the upper bound is checked, so index must not be negative.
        /// </summary>
        public bool TryGet(int index, out T value)
        {
            if (timeLine.Count > index)
            {
                value = timeLine[index];
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Walks the indices after currentIndex and returns the first loaded keyframe. With keys
        /// {0, 5, 9} and currentIndex 5, it returns key 9 and sets collectionIndex to 9. From 9 it
        /// returns null and -1.
        /// </summary>
        public T GetNextValid(int currentIndex, out int collectionIndex)
        {
            int i = currentIndex + 1;
            while (i < timeLine.Count)
            {
                if (loadCollection.ContainsKey(i))
                {
            		collectionIndex = i;
                    return loadCollection[i];
                }
                i++;
            }
            collectionIndex = -1;
            return null;
        }

        public List<T> GetEventsList()
        {
            return loadCollection.Values.ToList();
        }

        public void GetCurrentAndNext(int time, out T current, out T next)
        {
            // Clamps against the timeline length.
            var nextIndex = time + 1 >= timeLine.Count ? time : time + 1;
            // time must lie inside the timeline. At the last index, next is the same entry as
            // current.
            current = timeLine[time];
            next = timeLine[nextIndex];
        }

		/// <summary>
		/// Needs at least one loaded keyframe, with keys added in rising order. Every frame before
		/// the first key holds the first key. Between keys, frame i passes the current key, the
		/// next key, an amount from MathUtils.Scale and the frame gap to Interpolate. With keys {0,
		/// 10}, frame 3 interpolates key 0 toward key 10 with a gap of 10, and from frame 10 on,
		/// key 10 is interpolated with itself.
		/// </summary>
		public void FinishTimeline(int lastIndex)
		{
			timeLine = new List<T>(lastIndex + 1);
			var collectionOrder = loadCollection.Keys.ToList();
			var collectionIndex = 0;
			var collectionSelected = collectionOrder[collectionIndex];
			var collectionValue = loadCollection[collectionSelected];
			for (var i = 0; i <= lastIndex; i++)
			{
				if (i == collectionSelected)
				{
					collectionValue= loadCollection[collectionSelected];
					if (collectionIndex + 1 < collectionOrder.Count)
						collectionSelected = collectionOrder[++collectionIndex];
				}

				var earlierFrame = collectionOrder[collectionIndex - 1 > -1 ? collectionIndex - 1 : 0];
				var laterFrame = collectionOrder[collectionIndex];

				var amount = MathUtils.Scale(i, earlierFrame, laterFrame, 0, 1);

				// The 'as T' cast gives null when Interpolate returns an object of another type.
				timeLine.Add(collectionValue.Interpolate(collectionValue, loadCollection[collectionSelected], amount, collectionSelected - earlierFrame) as T);
			}
			
		}

		/// <summary>
		/// Puts each keyframe at its own index and the shared emptyElement at every other index;
		/// with no keyframes the timeline stays empty. Only the next expected key is compared, so
		/// keys must be added in rising order. Keys above lastIndex are left out.
		/// </summary>
		public void FinishTimelineEvents(int lastIndex, T emptyElement)
		{
			timeLine = new List<T>(lastIndex + 1);
			var collectionOrder = loadCollection.Keys.ToList();
			var collectionIndex = 0;
			if (collectionOrder.Count <= 0) return;
			var collectionSelected = collectionOrder[collectionIndex];
			for (var i = 0; i <= lastIndex; i++)
			{
				if (i == collectionSelected)
				{
					var collectionValue = loadCollection[collectionSelected];
					if (collectionIndex + 1 < collectionOrder.Count)
						collectionSelected = collectionOrder[++collectionIndex];
					timeLine.Add(collectionValue);
				}
				else
					timeLine.Add(emptyElement);
			}
		}

        /// <summary>
        /// Returns the key enumerated last, which is the highest index when keys were added in
        /// rising order. It throws InvalidOperationException when nothing was loaded.
        /// </summary>
        public int GetLastValidIndex()
        {
            return loadCollection.Last().Key;
        }

		/// <summary>
		/// One object can sit at many timeline indices, emptyElement for one, so Clear may run on
		/// it several times. The collection can't be used afterwards.
		/// </summary>
		public void Destroy()
		{
			foreach (var item in loadCollection.Values)
				item.Clear();
			foreach (var item in timeLine)
				item.Clear();
			loadCollection.Clear();
			timeLine.Clear();
			loadCollection = null;
			timeLine = null;
		}

	}
}
