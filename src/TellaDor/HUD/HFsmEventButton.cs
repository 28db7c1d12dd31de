/*
 * A button whose click or submit sends fsmEvent to every PlayMakerFSM on the simulator object and,
 * unless isGlobalEvent is set, to the login FSM. Subclasses fill values in SetValues and pass data
 * to each FSM through SendData.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using UnityEngine.SceneManagement;

namespace TellaDor.HUD
{
    public class HFsmEventButton : HButton
    {
        public bool isGlobalEvent = false;
        public string fsmEvent;

        [Inject]
        FsmFactory playmakerFSMGameObject;

        protected PlayMakerFSM[] simFSM;
        protected PlayMakerFSM loginFSM;

        [Inject]
        public virtual void Initialize()
        {
            // Runs before the FSMs are looked up, so subclass values are ready first.
            SetValues();

            GameObject playMakerFSM = playmakerFSMGameObject.GetSimulatorFsm();
            simFSM = playMakerFSM.GetComponents<PlayMakerFSM>();

            // Only the first FSM component on the login object is used.
            playMakerFSM = playmakerFSMGameObject.GetLoginFsm();
            loginFSM = playMakerFSM.GetComponent<PlayMakerFSM>();
        }

        public override void ProcessOnClick()
        {
            if (ObjectUtil.IsNotNull(simFSM))
            {
                foreach (PlayMakerFSM playMakerFsm in simFSM)
                {
                    // Each simulator FSM gets its data before its event.
                    SendData(playMakerFsm);
                    playMakerFsm.SendEvent(fsmEvent);
                }
            }
            if (ObjectUtil.IsNotNull(loginFSM) && !isGlobalEvent) 
                loginFSM.SendEvent(fsmEvent);
        }

        public override void ProcessOnSelect()
        {

        }


        protected virtual void SendData(PlayMakerFSM playMakerFsm)
        {

        }


        protected virtual void SetValues()
        {

        }

        public override void ApplyData(object data)
        {
        }

        public override void RefreshData(object data)
        {
        }
    }
}
