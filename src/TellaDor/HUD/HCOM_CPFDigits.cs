using System.Collections.Generic;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the ID-number (CPF) entry: the digit boxes of its descriptor and the FSM event sent
    /// when the number is read.
    /// </summary>
    public class HCOM_CPFDigits : AbstractHComponent
    {
        protected HDES_CPFDigits _descriptorCpfDigits;
        protected string _fsmCpfReadEvent;
        protected List<HWidget> hudElements = new List<HWidget>();

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptorCpfDigits = (HDES_CPFDigits)descriptor;
        }
    }
}
