/*
 * A two-action variant of the VR button: it also resolves ActionOff in the same map and, on each
 * input update, writes isOn to the on element and its inverse to the off element.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_InteractableSwitch_VR : HCOM_InteractableButton_VR
    {
        private HDES_InteractableSwitch_VR _desc;
        private int _elementIdentifierOff;


        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = (HDES_InteractableSwitch_VR) descriptor;
            base.InitializeComponent(screen, descriptor);
            _elementIdentifierOff = _map.GetFirstButtonMapWithAction(_desc.ActionOff).elementIdentifierId;
            Initialized = true;
        }

        protected override void OnInputSourceUpdate()
        {
            if (!Initialized) return;
            _currentController.SetButtonValueById(_elementIdentifier, _desc.isOn);
            _currentController.SetButtonValueById(_elementIdentifierOff, !_desc.isOn);
        }
    }
}
