/*
 * Indexes registered pivots by pivot type in two separate linked-list maps, one for local and one
 * for remote pivots, and keeps per-type cursors for the PI and PO monitors. Pivots enter through
 * AddPivot, either directly or when the creation service reports a new object carrying a Pivot
 * with an active DRIVING entry. NextPivot advances the cursor for one source and type, wrapping
 * back to the list head after the last pivot, and returns the chosen pivot in a two-slot list.
 * GetCurrentPIPivot reads a cursor back and expects NextPivot to have set it. Dispose empties
 * every map and unsubscribes from the creation service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public class PivotHandler: IDisposable
	{
		private const string logTag = "PivotHandler";
		
		/// <summary>
		/// Each list keeps insertion order, and that order is the cycling order for NextPivot and
		/// the order GetPivotInPosition indexes into.
		/// </summary>
		private Dictionary<PIVOT_TYPE, LinkedList<Pivot>> localPivotsByType;
		private Dictionary<PIVOT_TYPE, LinkedList<Pivot>> remotePivotsByType;

		/// <summary>
		/// The cursors hold the node last shown on each monitor; AddPivot creates the entry as
		/// null, and RetrievePivot treats a null entry as "start at the head".
		/// </summary>
		private Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> currentLocalPivotsInPIMonitorByType;
		private Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> currentLocalPivotsInPOMonitorByType;

		private Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> currentRemotePivotsInPIMonitorByType;
		private Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> currentRemotePivotsInPOMonitorByType;

		private PIVOT_TYPE currentTypeInPIMonitor;
		private PIVOT_TYPE currentTypeInPOMonitor;

		/// <summary>
		/// Flat registry used for duplicate detection and for the Pivots snapshot, whatever the
		/// pivot's source.
		/// </summary>
		private List<Pivot> allPivots;
		private IGameObjectCreationService _gameObjectCreationService;

		public PivotHandler (IGameObjectCreationService gameObjectCreationService)
		{
			_gameObjectCreationService = gameObjectCreationService;
			
			localPivotsByType = new Dictionary<PIVOT_TYPE, LinkedList<Pivot>> ();
			remotePivotsByType = new Dictionary<PIVOT_TYPE, LinkedList<Pivot>> ();

			currentLocalPivotsInPIMonitorByType = new Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> ();
			currentLocalPivotsInPOMonitorByType = new Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> ();
			currentRemotePivotsInPIMonitorByType = new Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> ();
			currentRemotePivotsInPOMonitorByType = new Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> ();

			allPivots = new List<Pivot>();
			// The subscription lives until Dispose; without that call, the service keeps this
			// handler alive.
			_gameObjectCreationService.OnGameObjectCreation += HandleOnGoGameObjectCreation;
		}

		void HandleOnGoGameObjectCreation (GameObject createdObject)
		{
			// Only the first Pivot found on the created object or its children is considered, and
			// it is registered as local.
			Pivot pivot = createdObject.GetComponentInChildren<Pivot>();
			
			if(pivot != null)
			{
				PivotTypeIsUsed drivingPivot = pivot.GetPivotTypeInfo(PIVOT_TYPE.DRIVING);
				if (drivingPivot != null && drivingPivot.IsActive)
				{
					AddPivot(pivot, false);
				}
			}
		}

		public Pivot[] Pivots {
			get {
				// Returns a new array, so callers that change it do not change the registry.
				Pivot[] returnArray = null;
				if (allPivots != null)
					returnArray = allPivots.ToArray();
				return returnArray;
			}
		}

		public void AddPivot(Pivot pivot, bool isRemote)
		{
			// A pivot already registered is ignored even if it comes with a different isRemote
			// flag, so it never ends up in both maps.
			if (allPivots.Contains(pivot))
				return;
			// Pivots whose objects were destroyed (the replay deletes the scene objects it replays)
			// are dropped first, so cycling never lands on them.
			if (allPivots.RemoveAll(p => p == null) > 0)
				foreach (var list in localPivotsByType.Values.Concat(remotePivotsByType.Values))
					foreach (var destroyed in list.Where(p => p == null).ToList()) list.Remove(destroyed);

			Debug.Log(string.Format("{0} Remote {1}", pivot, isRemote));
			allPivots.Add(pivot);

			Dictionary<PIVOT_TYPE, LinkedList<Pivot>> interestedDictionary = isRemote ? remotePivotsByType : localPivotsByType;
			Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> interestedPIMonitorDictionary = isRemote ? currentRemotePivotsInPIMonitorByType : currentLocalPivotsInPIMonitorByType;
			Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> interestedPOMonitorDictionary = isRemote ? currentRemotePivotsInPOMonitorByType : currentLocalPivotsInPOMonitorByType;

			// One pivot joins the list of every pivot type it has active; for example, a pivot
			// with DRIVING and EXTERNAL active lands in both lists, and inactive types are
			// skipped.
			for (int i = 0; i < pivot.Pivots.Count; i++) 
			{
				PivotTypeIsUsed pivotTypeInfo = pivot.Pivots[i];

				if (pivotTypeInfo.IsActive)
				{
					if (!interestedDictionary.ContainsKey(pivotTypeInfo.pivotType))				
					{
						LinkedList<Pivot> newPivotList = new LinkedList<Pivot>();
						newPivotList.AddLast(pivot);
						interestedDictionary.Add(pivotTypeInfo.pivotType, newPivotList);
						// The cursor entries are created only with the type's first pivot, so the
						// PI and PO maps always have the same keys as the list map.
						interestedPIMonitorDictionary.Add(pivotTypeInfo.pivotType, null);
						interestedPOMonitorDictionary.Add(pivotTypeInfo.pivotType, null);
					}
					else
					{
						interestedDictionary[pivotTypeInfo.pivotType].AddLast(pivot);
					}
				}
			}
		}

		public LinkedList<Pivot> GetPivotsByType (PIVOT_SOURCE source, PIVOT_TYPE type)
		{
			LinkedList<Pivot> returnList;
			Dictionary<PIVOT_TYPE, LinkedList<Pivot>> localDictionary = source == PIVOT_SOURCE.LOCAL ? localPivotsByType : remotePivotsByType;

			// Returns null for a type with no registered pivot rather than an empty list.
			return localDictionary.TryGetValue (type, out returnList) ? returnList : null;
		}

		/// <summary>
		/// Gives the head of the list without moving any cursor; null when the type has no list.
		/// </summary>
		public Pivot FirstPivot (PIVOT_SOURCE source, PIVOT_TYPE type)
		{
			LinkedList<Pivot> interestedList = GetPivotsByType (source, type);

			if(interestedList != null)
				return interestedList.First.Value;
			
			return null;
		}

		public void NextPivot (PIVOT_SOURCE source, PIVOT_TYPE type, APPLY_ON_CAMERA applyOn, out List<Pivot> pivots)
		{
			// Two null slots, filled at the index of the monitor being served; a monitor that is
			// not processed keeps its null.
			pivots = new List<Pivot> (new Pivot[2]);

			bool processPI = applyOn == APPLY_ON_CAMERA.PI_CAMERA || applyOn == APPLY_ON_CAMERA.BOTH;
			bool processPO = applyOn == APPLY_ON_CAMERA.PO_CAMERA || applyOn == APPLY_ON_CAMERA.BOTH;

			LinkedList<Pivot> pivotsList = GetPivotsByType (source, type);
			Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> interestedPIMonitorDictionary = source == PIVOT_SOURCE.REMOTE ? currentRemotePivotsInPIMonitorByType : currentLocalPivotsInPIMonitorByType;
			Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> interestedPOMonitorDictionary = source == PIVOT_SOURCE.REMOTE ? currentRemotePivotsInPOMonitorByType : currentLocalPivotsInPOMonitorByType;

			if (processPI) {
				RetrievePivot (APPLY_ON_CAMERA.PI_CAMERA, type, pivots, interestedPIMonitorDictionary, pivotsList, ref currentTypeInPIMonitor);
			}
			// With BOTH, only the PI cursor advances and its pivot is copied to the second slot;
			// the PO cursor is left untouched.
			if (processPI & processPO)
				pivots [1] = pivots [0];
			else if (processPO)
			{
				RetrievePivot (APPLY_ON_CAMERA.PO_CAMERA, type, pivots, interestedPOMonitorDictionary, pivotsList, ref currentTypeInPOMonitor);
			}
		}

		/// <summary>
		/// Advances the cursor for one monitor and records the type it now shows. For a list A, B,
		/// C and a null cursor, successive calls return A, B, C, then A again.
		/// </summary>
		private void RetrievePivot (APPLY_ON_CAMERA applyOn, PIVOT_TYPE type, List<Pivot> pivots, Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> pivotsInMonitor, LinkedList<Pivot> currentList, ref PIVOT_TYPE currentType)
		{
			LinkedListNode<Pivot> last;
			if (!pivotsInMonitor.TryGetValue (type, out last)) {
				if (currentList != null)
					last = currentList.First;
			}

			LinkedListNode<Pivot> nextPivot;

			// Wraps back to the head after the last pivot; with no pivots of this type there is
			// none, and the slot and the cursor stay as they are.
			if (last == null || last.Next == null)
				nextPivot = currentList?.First;
			else
				nextPivot = last.Next;
			if (nextPivot == null)
				return;

			// The cursor is written back only when a pivot was found, so an empty or unknown type
			// leaves the earlier state as it was.
			pivotsInMonitor [type] = nextPivot;
			pivots [(int)applyOn] = nextPivot.Value;

			currentType = type;
		}

		public void Dispose ()
		{
			// Clears every map and the registry, so this handler holds no pivots after the call.
			localPivotsByType.Clear ();
			remotePivotsByType.Clear ();

			currentLocalPivotsInPIMonitorByType.Clear ();
			currentLocalPivotsInPOMonitorByType.Clear ();
			currentRemotePivotsInPIMonitorByType.Clear ();
			currentRemotePivotsInPOMonitorByType.Clear ();

			allPivots.Clear ();
			_gameObjectCreationService.OnGameObjectCreation -= HandleOnGoGameObjectCreation;
		}

		/// <summary>
		/// Throws for a type that was never registered; for a registered type whose PI cursor
		/// NextPivot has not yet moved, the node is still null.
		/// </summary>
		public Pivot GetCurrentPIPivot (PIVOT_SOURCE source, PIVOT_TYPE pivotType)
		{
			Dictionary<PIVOT_TYPE, LinkedListNode<Pivot>> dic = source == PIVOT_SOURCE.REMOTE ? currentRemotePivotsInPIMonitorByType : currentLocalPivotsInPIMonitorByType;
			return dic[pivotType].Value;
		}

		/// <summary>
		/// posCamera is a zero-based position in insertion order, and out-of-range positions give
		/// null. ElementAt walks the list from its head.
		/// </summary>
		public Pivot GetPivotInPosition (int posCamera, PIVOT_SOURCE pivotSource, PIVOT_TYPE pivotType)
		{
			LinkedList<Pivot> list = GetPivotsByType(pivotSource, pivotType);

			if(list == null || list.Count <= posCamera)
				return null;

			return list.ElementAt (posCamera);
		}

		public bool IsPivotInLocal(Pivot pivot)
		{
			// Membership is checked in the EXTERNAL list only; this returns false when no local EXTERNAL
			// pivot is registered.
			return localPivotsByType.ContainsKey(PIVOT_TYPE.EXTERNAL) && localPivotsByType[PIVOT_TYPE.EXTERNAL].Contains(pivot);
		}

		/// <summary>
		/// Like IsPivotInLocal, this looks only in the EXTERNAL list of the remote map.
		/// </summary>
		public bool IsPivotInRemote(Pivot pivot)
		{
			if (remotePivotsByType.Count > 0)
				return remotePivotsByType.ContainsKey(PIVOT_TYPE.EXTERNAL) && remotePivotsByType[PIVOT_TYPE.EXTERNAL].Contains(pivot);
			else
				return false;
		}
	}
}
