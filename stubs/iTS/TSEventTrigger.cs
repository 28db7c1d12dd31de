// Stand-in for the iTS traffic system's TSEventTrigger: a trigger bound to a lane point that stops and restarts the car on it (traffic package stand-in).
using UnityEngine;

namespace TS.Generics
{
	public class TSEventTrigger : MonoBehaviour
	{
		public class TSEventTriggerPoint
		{
			public int lane;
			public int point;
		}

		public TSMainManager manager;
		public TSEventTriggerPoint startingPoint = new TSEventTriggerPoint();
		public bool spawnCarOnStartingPoint = true;
		public bool isTriggered;
		public TSTrafficAI tAI;
		public TSNavigation nav;

		public virtual void Awake()
		{
			if (manager == null) manager = FindObjectOfType<TSMainManager>();
		}

		public virtual void InitializeMe()
		{
		}

		public void DisableCarAI()
		{
			if (tAI != null) tAI.enabled = false;
			if (nav != null) nav.enabled = false;
		}

		public void EnableCarAI()
		{
			if (tAI != null) tAI.enabled = true;
			if (nav != null) nav.enabled = true;
		}
	}
}
