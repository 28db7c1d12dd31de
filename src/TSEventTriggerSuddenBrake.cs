/*
 * Makes one car stop for a while when something enters the trigger. It waits for whichever car
 * reserves the starting point, turns off that car's AI, and sends it one fixed AI update. It waits
 * stopTime seconds, then turns the AI back on and clears the car reference.
 */
using TS.Generics;
using UnityEngine;
using System.Collections;

public class TSEventTriggerSuddenBrake : TSEventTrigger {
	public float stopTime = 10f;
	WaitForSeconds stopWait;

	void OnTriggerEnter () {
		if (!isTriggered)
			StartCoroutine (CheckForPointsCarReference ());
	}

	public override void Awake () {
		base.Awake ();
		// The wait object is built once here, so changing stopTime after Awake does not change how
		// long the car stays stopped.
		stopWait = new WaitForSeconds (stopTime);
	}

	public override void InitializeMe () {
		// Disabling original method.
		spawnCarOnStartingPoint = false;
	}

	IEnumerator CheckForPointsCarReference () {
		isTriggered = true;
		// Polls once per frame until a car reserves the starting point.
		while (tAI == null) {
			if (manager.lanes [startingPoint.lane].points [startingPoint.point].carwhoReserved != null) {
				tAI = manager.lanes [startingPoint.lane].points [startingPoint.point].carwhoReserved;
				nav = tAI.GetComponent<TSNavigation> ();
				break;
			}
			yield return null;
		}
		DisableCarAI();
		tAI.GetComponent<TSSimpleCar> ().OnAIUpdate (0f,1f,0f,false);
		yield return stopWait;
		EnableCarAI ();
		tAI = null;
	}
}
