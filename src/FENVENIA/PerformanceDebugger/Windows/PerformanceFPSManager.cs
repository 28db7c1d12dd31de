/*
 * Keeps the FPS counter component hidden until the F11 input is pressed; after that, each press
 * toggles it. The binding is made once the input service is ready and removed on destroy.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class PerformanceFPSManager : MonoBehaviour
	{
		public CodeStage.AdvancedFPSCounter.AFPSCounter afps;

		private IInputService inputService;

		private bool FPSDisplayShow;
		
		[Inject]
		private void OnInject(IInputService inputService)
		{
			this.inputService = inputService;
			if (this.inputService.IsServiceReady)
			{
				InitSystem(null);
			}
			else
			{
				this.inputService.OnServiceReady += InitSystem;
			}
			afps.enabled = false;
		}

		void InitSystem(IService service)
		{
			if (service != null)
				this.inputService.OnServiceReady -= InitSystem;
			inputService.SubscribeButtonPressed(FPSDisplayStatus, TellaDorInputs.F11);
		}

		private void OnDestroy()
		{
			if (inputService != null)
				inputService.UnsubscribeButtonPressed(FPSDisplayStatus, TellaDorInputs.F11);
		}
		
		private void FPSDisplayStatus(InputEventData data)
		{
			// Starts false to match the counter being disabled in OnInject, so the first press
			// shows it.
			FPSDisplayShow = !FPSDisplayShow;
			afps.enabled = FPSDisplayShow;
		}
	}
}
