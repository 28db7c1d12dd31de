/*
 * PlayMaker action routing on the current student's numeric ID: 0 sends the new-student event, a
 * positive ID the registered event, and a negative one such as -1 the guest event. int.Parse
 * throws on a non-numeric or empty ID, so then no event is sent and the action does not finish.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;
using TellaDor.Queues;
using TellaDor.SimulatorModes;
using TellaDor.Exceptions;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR ContextService")]
    [HutongGames.PlayMaker.Tooltip("Check Student ID as Invited")]
    public class CheckStudentIdAction : ContextFsmStateAction
    {
        public FsmEvent NewStudentEvent;
        public FsmEvent RegisteredStudentEvent;
        public FsmEvent GuestStudentEvent;

        public override void ExecuteContextOperation()
        {
            int studentID = int.Parse(ContextService.CurrentStudent.ID);

            if (studentID == 0)
            {
                Fsm.Event(NewStudentEvent);
            }
            else if (studentID > 0)
            {
                Fsm.Event(RegisteredStudentEvent);
            }
            else
            {
                Fsm.Event(GuestStudentEvent);
            }
            Finish();
        }
    }
}
