/*
 * Turns an error group and code into a popup raised through a PlayMaker state machine, then sends
 * a crash log. RaiseError gets the descriptor from ErrorResolver, builds PopUpData with localized
 * text, stores it in the FSM and fires the error event.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using TellaDor.HUD;

namespace TellaDor.Exceptions
{
    public class ErrorHandler : IErrorHandler
    {
        private readonly FsmFactory fsmFactory;

        private readonly ErrorResolver errorResolver;

        private readonly ILocalizationService localization;

        private readonly IContextService context;

        /// <summary>
        /// Looked up on the first RaiseError and reused by every later call.
        /// </summary>
        PlayMakerFSM fsm;

        public ErrorHandler(FsmFactory factory, ErrorResolver errorResolver, ILocalizationService loc, IContextService context)
        {
            fsmFactory = factory;
            this.errorResolver = errorResolver;
            this.localization = loc;
            this.context = context;
        }

        public void RaiseError(int errGroup, int errCode, string exceptionMessage)
        {
            if (fsm == null)
                fsm = fsmFactory.GetSimulatorFsm().GetComponent<PlayMakerFSM>();

            var errorDescriptor = errorResolver.GetErrorDescriptor(errGroup, errCode, exceptionMessage);

            var errorScreenData = ScriptableObject.CreateInstance<PopUpData>();
            // An interrupting error gets zero buttons; any other error gets one.
            errorScreenData.buttons = errorDescriptor.MustInterrupExecution ? 0 : 1;
            // For group 3, code 7 the text reads "<localized error_code> [3.7]", then the
            // localized descriptor message, then the technical text, each on its own line; for
            // {returnMessage} entries the exception text itself is the localization key.
            errorScreenData.message = string.Format("{0} [{1}.{2}] \n {3} \n {4}", localization.Get("error_code"), errGroup, errCode, localization.Get(errorDescriptor.ErrorMessage), errorDescriptor.TechMessage);
            errorScreenData.title = "Error";

            // While the FSM is already in the Error state, a new error is dropped: its popup data
            // is discarded and no log is sent.
            if (fsm.ActiveStateName == "Error")
                return;

            HutongGames.PlayMaker.FsmObject fsmObject = fsm.FsmVariables.GetFsmObject("gLoginError");
            if (fsmObject != null)
                fsmObject.Value = errorScreenData;

            fsm.SendEvent("gOnError");

            //Envio de log al crash 
            var group = (GROUP_TAGS)errGroup;
            // Missing simulator info sends empty identifiers instead of failing.
            string HWID = context.CurrentSimulatorInfo != null ? context.CurrentSimulatorInfo.HWID : string.Empty;
            string serialNumber = context.CurrentSimulatorInfo != null ? context.CurrentSimulatorInfo.SerialNumber : string.Empty;
            SMKCOM.LOG.sendLog(serialNumber, HWID, "Exception", errorScreenData.message, string.Format("{0:yyyyMMddhhmmss}",DateTime.Now), group.ToString(), true);
        }
    }
}
