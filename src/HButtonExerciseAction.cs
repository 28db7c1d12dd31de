/*
 * Exercise button. On selection it publishes its ExerciseInfo. When sending data, it writes the
 * exercise ID to the context service rather than to an FSM variable. ApplyData copies an
 * Exercises.Exercise into the button's text and image fields.
 */
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using Zenject;

    public class HButtonExerciseAction: HFsmEventButton
    {
        [Inject]
        private IContextService _contextService;
        
        [SerializeField]
        protected ExerciseInfo exerciseData;

        protected override void SendData(PlayMakerFSM playMakerFsm) {
            // Stored under the key "ExerciseID", so whatever reads that key sees the last exercise
            // sent.
            _contextService.SetVariableValue("ExerciseID", exerciseData.ID);
        }

        public override void ProcessOnSelect() {
            eventHUB.Publish<ExerciseInfo>(exerciseData);
        }

        public override void ApplyData(object data) {
            Exercises.Exercise toShowExercise = (Exercises.Exercise)data;
            if (toShowExercise == null)
                return;
            exerciseData.Name.text = toShowExercise.Name;
            exerciseData.ID = toShowExercise.ID;
            exerciseData.Description = toShowExercise.Description;
            // Only a Type of "0" disables the image. Any other value leaves it as it was, so it is
            // not re-enabled here.
            if ( toShowExercise.Type.Equals("0") )
                exerciseData.Type.enabled = false;
            // A null or negative grade hides both marks. 0 shows only the not-passed mark, and a
            // value such as "3" shows only the passed mark. Non-numeric text makes int.Parse
            // throw.
            if(ObjectUtil.IsNotNull(toShowExercise.Calification ) && int.Parse(toShowExercise.Calification) >= 0)
            {
                exerciseData.PassedCalification.enabled = int.Parse(toShowExercise.Calification) > 0;
                exerciseData.NoPassedCalification.enabled = !exerciseData.PassedCalification.enabled;
            }
            else
            {
                exerciseData.PassedCalification.enabled = false;
                exerciseData.NoPassedCalification.enabled = false;
            }
        }

        protected override void SetValues() {
        }

        public new static string ToString()
        {
            return typeof(HButtonExerciseAction).ToString();
        }
        
    }
