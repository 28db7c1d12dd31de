/*
 * Maps gear-lever movements onto gears as a state machine with one state per gear, where index 0
 * is neutral. Events for half and full lever movements move between states along fixed
 * transitions. Each NextGear call moves the state and then sends the resulting gear to the
 * interior IGearbox through SetManualGear. SetVehicle builds the machine and starts it in neutral,
 * so it must run before GetCurrentGear or NextGear.
 */
namespace VehicleDynamics
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class GearboxStateMachine : IGearStateMachine, IVehicleReliant
    {
        #region Class State
        private class State
        {
            public readonly int gear;
            private Dictionary<Event, State> transitions;

            public State(int gear)
            {
                this.gear = gear;
                transitions = new Dictionary<Event, State>();
            }

            public void AddTransition(Event e, State s)
            {
                // Adding the same event again replaces the earlier target.
                transitions[e] = s;
            }

            public State HandleEvent(Event e)
            {
                State state;
                bool exist = transitions.TryGetValue(e, out state);
                if (exist) return state;
                // An event with no transition leaves the state unchanged.
                return this;
            }

            public void Dispose()
            {
                transitions.Clear();
                transitions = null;
            }
        }

        #endregion
        [SerializeField]
        private int gearCount = 5;

        public enum Event
        {
            MiddleDown,
            FullDown,
            MiddleUp,
            FullUp
        }

        private State[] gears;
        private State currentState;
        private IGearbox gearbox;

        public GearboxStateMachine()
        {

        }

        #region private methods
        private void CreateStateMachine()
        {
            CreateGearStates();
            SetupUpshift();
            SetupDownShift();
            SetupNeutral();

            State neutral = gears[0];
            currentState = neutral;
        }

        private void CreateGearStates()
        {
            // One extra state for neutral at index 0. With gearCount 5 the states are 0..5.
            int size = gearCount + 1;
            gears = new State[size];
            for (int i = 0; i < size; i++)
            {
                gears[i] = new State(i);
            }
        }

        private void SetupUpshift()
        {
            int size = gearCount + 1;
            int start = 1;
            // FullUp links gear i to i+1 for gears 1 to gearCount-1. The top gear has no FullUp.
            // With gearCount 5 this gives 1→2 through 4→5.
            for (int i = start; i < size - 1; i++)
            {
                State gear = gears[i];
                State nextGear = gears[i + 1];

                gear.AddTransition(Event.FullUp, nextGear);
            }
        }

        private void SetupDownShift()
        {
            int start = 2;
            int end = gearCount;

            // FullDown links gear i to i-1 for gears gearCount down to 2. First gear has no
            // FullDown, so it cannot drop straight into neutral with that event.
            for (int i = end; i >= start; i--)
            {
                State gear = gears[i];
                State nextGear = gears[i - 1];
                gear.AddTransition(Event.FullDown, nextGear);
            }
        }

        private void SetupNeutral()
        {
            State neutral = gears[0];
            State first = gears[1];
            // Needs gearCount of at least 2, or indexing gears[2] throws.
            State second = gears[2];

            // Neutral is reached by MiddleUp from first or MiddleDown from second. From neutral,
            // FullDown enters first and FullUp enters second.
            first.AddTransition(Event.MiddleUp, neutral);
            second.AddTransition(Event.MiddleDown, neutral);
            neutral.AddTransition(Event.FullDown, first);
            neutral.AddTransition(Event.FullUp, second);
        }
        #endregion

        #region public methods
        public int GetCurrentGear()
        {
            return currentState.gear;
        }

        public void NextGear(Event e)
        {
            currentState = currentState.HandleEvent(e);
            // The gear is sent even when the state did not change, and the return value is
            // ignored. The state therefore advances even if the gearbox refuses the gear, for
            // example while blocked.
            gearbox.SetManualGear(currentState.gear);
        }

        public void Dispose()
        {
            for (int i = 0; i < gears.Length; i++)
            {
                gears[i].Dispose();
            }
            gears = null;
        }
        #endregion

        public void SetVehicle(Vehicle vehicle)
        {
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
            CreateStateMachine();
        }
    }
}
