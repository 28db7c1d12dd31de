/*
 * Turns keyboard presses into camera changes through the injected camera service, and IsReady
 * reports that service's readiness. On each Tick, letter keys pick a pivot type, F9 requests
 * camera configuration, and numeric key codes pick a pivot type plus a position index. Every
 * switch also sets whether the Rearviews input map is enabled: the driving camera turns it on and
 * every other view turns it off.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.scene.Input
{
    public class CameraInput : BasicPIInputProxy
    {
        /// <summary>
        /// Zenject fills both services by injection. The Init lambda reads _cameraService when it
        /// is invoked, not when it is created.
        /// </summary>
        [Inject]
        private IAWSCameraService _cameraService;

        [Inject]
        private IInputMapService _inputMapService;

        /// <summary>
        /// Created once in Init so that each Tick passes the same delegate for F9 instead of
        /// allocating a new one.
        /// </summary>
        private System.Action _AWSCameraConfiguratorAction;


        protected override void Init()
        {
            _AWSCameraConfiguratorAction = () => _cameraService.RequestConfiguration();
        }

        protected override bool IsReady()
        {
            return _cameraService.IsServiceReady;
        }

        protected override void Tick()
        {
            //SWITCH CAMERA VIEW KEYS
            CheckInputAndDo(Rewired.Platforms.Windows.WindowsKeyboardKeyCode.S, () => SetDrivingCamera());
            CheckInputAndDo(Rewired.Platforms.Windows.WindowsKeyboardKeyCode.T, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false));
            CheckInputAndDo(Rewired.Platforms.Windows.WindowsKeyboardKeyCode.U, () => SetCamera(AWSCamera.PIVOT_TYPE.TRAFFIC, false));
            CheckInputAndDo(Rewired.Platforms.Windows.WindowsKeyboardKeyCode.V, () => SetCamera(AWSCamera.PIVOT_TYPE.SCENE, false));
            CheckInputAndDo(Rewired.Platforms.Windows.WindowsKeyboardKeyCode.W, () => SetCamera(AWSCamera.PIVOT_TYPE.HEAD_OUT, false));

            //CHANGE ACTUAL CAMERA PREFAB KEYS
            CheckInputAndDo(Rewired.Platforms.Windows.WindowsKeyboardKeyCode.F9, _AWSCameraConfiguratorAction);

            // These entries cast raw numeric codes to the key code enum. Eight of them select
            // EXTERNAL with positions 0 to 7, and the last two select HEAD_OUT with positions 0
            // and 1.
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)343, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 0));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)350, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 1));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)349, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 2));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)344, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 3));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)345, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 4));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)346, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 5));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)347, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 6));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)348, () => SetCamera(AWSCamera.PIVOT_TYPE.EXTERNAL, false, 7));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)471, () => SetCamera(AWSCamera.PIVOT_TYPE.HEAD_OUT, false, 0));
            CheckInputAndDo((Rewired.Platforms.Windows.WindowsKeyboardKeyCode)472, () => SetCamera(AWSCamera.PIVOT_TYPE.HEAD_OUT, false, 1));
        }

        /// <summary>
        /// This overload passes no position and uses the service's one-argument SetCamera; the
        /// overload below forwards an index.
        /// </summary>
        private void SetCamera(AWSCamera.PIVOT_TYPE pivotType, bool rearviewsMapEnabled)
        {
            _inputMapService.SetMapEnabled("Rearviews", rearviewsMapEnabled);
            _cameraService.SetCamera(pivotType);
        }

        private void SetCamera(AWSCamera.PIVOT_TYPE pivotType, bool rearviewsMapEnabled, int position)
        {
            _inputMapService.SetMapEnabled("Rearviews", rearviewsMapEnabled);
            _cameraService.SetCamera(pivotType, position);
        }

        /// <summary>
        /// The only path in this class that enables the Rearviews map.
        /// </summary>
        private void SetDrivingCamera()
        {
            _inputMapService.SetMapEnabled("Rearviews", true);
            _cameraService.SetDrivingCamera();
        }
    }
}
