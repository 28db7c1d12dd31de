/*
 * Keeps an on/off state for a VR panel button and feeds it into a Rewired custom controller as a
 * button value. InitializeComponent casts the descriptor, gets the injected player and its first
 * custom controller, finds the custom map holding ActionOn, and caches that button's element id.
 * It then subscribes to Rewired's input source update, which writes the current isOn value on
 * every update. OnHover, OnNormal and OnClick drive the hover image and status, and a click
 * toggles only after a hover. The engine-running bus value switches between SHUTDOWN, which blocks
 * interaction and forces the button off, and NORMAL.
 */
using System.Linq;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_InteractableButton_VR : GenericPanelHandler, IVRLeapInteractable
    {
        protected CustomController _currentController;

        private HDES_InteractableButton_VR _desc;

        protected int _elementIdentifier;

        private bool _isEngineRunning;

        protected Player _player;

        [Inject(Id = "InputPlayerName")]
        private string inputPlayerName;

        /// <summary>
        /// Set by OnHover and cleared by OnNormal and OnShutdown; OnClick toggles only while it is
        /// true.
        /// </summary>
        private bool isOnHover;
        protected ControllerMap _map;

        public AbstractHComponentDescriptor Descriptor()
        {
            return _desc;
        }

        public Status CurrentStatus()
        {
            return _desc.currentStatus;
        }

        public void OnNormal()
        {
            if (_desc.currentStatus == Status.SHUTDOWN)
                return;
            _desc.currentStatus = Status.NORMAL;
            isOnHover = false;
            _desc.imageHover.gameObject.SetActive(false);
        }

        public void OnHover()
        {
            if (_desc.currentStatus == Status.SHUTDOWN)
                return;
            _desc.currentStatus = Status.HOVER;
            isOnHover = true;
            _desc.imageHover.gameObject.SetActive(true);
        }

        public void OnClick()
        {
            if (_desc.currentStatus == Status.SHUTDOWN)
                return;
            _desc.currentStatus = Status.CLICKED;
            _desc.imageHover.gameObject.SetActive(false);
            // The hover flag stays set after a click, so further clicks without an OnNormal toggle
            // again.
            if (isOnHover)
                Toggle();
        }

        public override void ShowComponent(object screenData)
        {
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = (HDES_InteractableButton_VR) descriptor;
            base.InitializeComponent(screen, descriptor);
            _player = ReInput.players.GetPlayer(inputPlayerName);
            _currentController = _player.controllers.CustomControllers.ElementAt(0);
            _map = GetMap(_currentController);
            _elementIdentifier = _map.GetFirstButtonMapWithAction(_desc.ActionOn).elementIdentifierId;
            ReInput.InputSourceUpdateEvent += OnInputSourceUpdate;
            Initialized = true;
        }

        protected virtual void OnInputSourceUpdate()
        {
            if (!Initialized)
                return;
            // Writes isOn as the pressed state on each update, so the mapped action reads as held
            // for as long as the button is on.
            _currentController.SetButtonValueById(_elementIdentifier, _desc.isOn);
        }

        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, OnEngineRunning);
        }

        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, OnEngineRunning);
        }

        protected ControllerMap GetMap(CustomController controller)
        {
            IEnumerable<ControllerMap> availableMaps = _player.controllers.maps.GetAllMaps(ControllerType.Custom);
            // Takes the first custom map, in GetAllMaps order, that contains ActionOn; with none
            // it logs an error and returns null.
            ControllerMap controllerMap = availableMaps.FirstOrDefault(map => map.ContainsAction(_desc.ActionOn));

            if (ObjectUtil.IsNull(controllerMap))
                Debug.LogError("No existe un mapeo custom que contenga el action " + ReInput.mapping.GetAction(_desc.ActionOn).name);

            return controllerMap;
        }

        private void Toggle()
        {
            _desc.isOn = !_desc.isOn;
            _desc.imageStatus.sprite = _desc.isOn ? _desc.spriteOn : _desc.spriteOff;
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
            if (!_isEngineRunning)
                OnShutdown();
            else
                OnEngineOn();
        }

        private void OnShutdown()
        {
            _desc.currentStatus = Status.SHUTDOWN;
            _desc.imageStatus.sprite = _desc.spriteShutdown;
            // Clears isOn so the next input update reports the button as released.
            _desc.isOn = false;
            isOnHover = false;
            _desc.imageHover.gameObject.SetActive(false);
        }

        private void OnEngineOn()
        {
            _desc.currentStatus = Status.NORMAL;
            _desc.imageStatus.sprite = _desc.spriteOff;
        }

        protected override void Close()
        {
            base.Close();
            // Removes the handler added in InitializeComponent.
            ReInput.InputSourceUpdateEvent -= OnInputSourceUpdate;
        }
    }
}
