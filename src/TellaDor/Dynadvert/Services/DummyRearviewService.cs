using System.Collections.Generic;
using System;
using UnityEngine;
using TellaDor;
using TellaDor.Services;
using Zenject;

namespace TellaDor.Dynadvert.Services{
	public class DummyRearviewService : AbstractService, IRearviewService {
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public DummyRearviewService(ServiceHelper serviceHelper) : base(serviceHelper) { }

		#region ISceneService implementation
		/// <summary>
		/// The ready flag is set before the event is raised, so handlers already see IsServiceReady
		/// as true.
		/// </summary>
		public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) {
			IsServiceReady = true;
			OnServiceReady?.Invoke(this);
		}

		public void FinalizeInScene() {

		}

		/// <summary>
		/// Only the flag is cleared; no event is raised here.
		/// </summary>
		public void OnExerciseEndInScene() {
			IsServiceReady = false;
		}
		#endregion


		public event Action<bool> OnRightSwitched;
		public event Action<bool> OnLeftSwitched;

		public void AddRearview(RearviewDescriptor rearviewDescriptor){ }
        public RearviewConfiguration GetConfigurations()
        {
            return null;
        }
		public void SwitchLeftRearviews(bool on){ }
		public void SwitchRightRearviews(bool on){ }
		public List<Camera> GetRearviewCameras(){ return null;}
		public void Dispose(){ }
        public void Tick() { }
        public void RandomizeMirrorsRegulation() { }
        public bool CheckMirrorsRegulation() { return false; }
    }
}
