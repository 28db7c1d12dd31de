/*
 * A VR toggle button driven through IVRLeapInteractable. Normal and hover events hide or show a
 * highlight image. A click flips an on/off flag and swaps the status sprite. All state, including
 * the current interaction status, lives on the HDES_EX5500_VR1 descriptor fetched from the same
 * GameObject in InitializeComponent, so every handler relies on that having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.ZMS;
using Zenject;
using TellaDor.Services;
using UnityEngine.EventSystems;
using TellaDor.Services.VR;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_EX5500_VR1 : AbstractHComponent, IVRLeapInteractable
    {
        [Inject] private ISceneVRService _sceneVrService;
        [Inject] private IVehicleService _vehicleService;

        private HDES_EX5500_VR1 _desc;

        // needed abstract override
        public override void ShowComponent(object screenData)
        {

        }

        /// <summary>
        /// Caches the sibling descriptor that holds every flag, image and sprite the handlers
        /// touch.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = GetComponent<HDES_EX5500_VR1>();
            base.InitializeComponent(screen, descriptor);
        }

        private void SubscribeToBus()
        {
        }

        private void UnsubscribeToBus()
        {
        }

        // leap motion over component
        public void OnNormal()
        {
            _desc.currentStatus = Status.NORMAL;
            _desc.imageHover.gameObject.SetActive(false);
        }

        // leap motion hover
        public void OnHover()
        {
            _desc.currentStatus = Status.HOVER;
            _desc.imageHover.gameObject.SetActive(true);
        }

        //leap motion click
        public void OnClick()
        {
            // The highlight is hidden before toggling, so after a click none shows until the next
            // hover event.
            _desc.currentStatus = Status.CLICKED;
            _desc.imageHover.gameObject.SetActive(false);
            Toggle();
        }

        // functionality
        private void Toggle()
        {
            // Example: isOn false becomes true and imageStatus shows spriteOn; a second click
            // returns it to spriteOff.
            _desc.isOn = !_desc.isOn;
            _desc.imageStatus.sprite = _desc.isOn ? _desc.spriteOn : _desc.spriteOff;
        }

        #region IVRLeapInteractable implementation

        /// <summary>
        /// Both interface members read from the descriptor, so they report the result of the last
        /// OnNormal, OnHover or OnClick call.
        /// </summary>
        public AbstractHComponentDescriptor Descriptor()
        {
            return this._desc;
        }

        public Status CurrentStatus()
        {
            return this._desc.currentStatus;
        }

        #endregion
    }
}
