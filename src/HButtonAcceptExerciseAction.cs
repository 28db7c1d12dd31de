/*
 * Accept button for exercise parameters. On click it saves the linked parameters component, if one
 * is set, and then runs the base click. On selection it publishes its description data on the
 * event hub.
 */
using TellaDor.HUD;
using UnityEngine;

    public class HButtonAcceptExerciseAction: HFsmEventButton
    {
        [HideInInspector]
        public AbstractParametersHComponent ExerciseParametersComponent;
        
        [SerializeField]
        protected ButtonDescriptionInfo buttonDescriptionData;
        
        public override void ProcessOnClick() {
            // Saving comes before base.ProcessOnClick, so the parameters are stored before the
            // inherited click handling runs.
            if(ExerciseParametersComponent != null)
                ExerciseParametersComponent.SaveParameters();
            base.ProcessOnClick();
        }

        protected override void SetValues() {
            if ( ObjectUtil.IsNotNull(ButtonTitle) )
                ButtonTitle.text = _localization.Get(buttonDescriptionData.Title);
        }

        public override void ProcessOnSelect() {
            eventHUB.Publish<ButtonDescriptionInfo>(buttonDescriptionData);
        }
    }
