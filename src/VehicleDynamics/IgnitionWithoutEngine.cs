/*
 * Ignition controller that tracks its status through a small state machine rather than engine
 * readings. SetVehicle must run before SetKeyStatus, since it supplies the data bus. Each accepted
 * key change moves the machine and writes the key's bus value. Listeners hear only when the
 * machine's state actually changes.
 */
using System;
using UnityEngine.Assertions;
using VehiclePhysics;

namespace VehicleDynamics {
    public class IgnitionWithoutEngine: IIgnitionController, IVehicleReliant {
            private IgnitionStateMachine ignitionStateMachine;
            private IgnitionState keyStatus;
            private VehiclePhysics.VehicleBase vehicleBase;
            private float rpmThreshold;
            private IEngine engine;
            private bool isBlocked;

            public IgnitionWithoutEngine() {
                ignitionStateMachine = new IgnitionStateMachine();
            }

            // IIgnitionController
            public event Action<IgnitionState> OnStatusChanged;

            public IgnitionState Status {
                get { return ignitionStateMachine.CurrentValue; }
            }

            public IgnitionState KeyStatus {
                get { return keyStatus; }
            }

            public void SetKeyStatus(IgnitionState newStatus) {
                // The previous state is captured first, so the event fires only if the machine's
                // current value differs afterwards.
                IgnitionState previousStatus = Status;
                if (newStatus != keyStatus) {
                    keyStatus = newStatus;
                    // While blocked, the key is remembered but the machine and bus are not moved,
                    // and the early return also skips the event. Unblocking does not apply the
                    // stored key by itself.
                    if (isBlocked) return;
                    ignitionStateMachine.NextState(keyStatus);
                    SetBus(keyStatus);
                }

                if (previousStatus != Status) OnStatusChanged?.Invoke(Status);
            }

            private void SetBus(IgnitionState newStatus) {
                var busValue = Status2DataBus(newStatus);
                vehicleBase.data.Set(Channel.Simulation, Simulation.IGNITION, busValue);
            }

            public int Status2DataBus(IgnitionState state) {
                // The bus stores the enum value minus one, not the raw value written by the other
                // controllers.
                return (int)state - 1;
            }

            public void SetVehicle(Vehicle vehicle) {
                vehicleBase = vehicle.VehicleBase;
                isBlocked = false;
                keyStatus = IgnitionState.Off;
                // Writes Off to the bus. The machine starts at its first added state, off.
                SetBus(KeyStatus);
            }

            public bool IsBlocked {
                get { return isBlocked; }
            }

            public void SetBlocked(bool isBlocked) {
                this.isBlocked = isBlocked;
            }

            /// <summary>
            /// Each of the three states has transitions to both others, so any key change to a
            /// different state can be followed.
            /// </summary>
            public class IgnitionStateMachine : WrapperStateMachine<IgnitionState, IgnitionState> {
                protected override void CreateStatesAndTransitions() {
                    var off = new WrapperState<IgnitionState, IgnitionState>(IgnitionState.Off);
                    var drive = new WrapperState<IgnitionState, IgnitionState>(IgnitionState.Drive);
                    var ignite = new WrapperState<IgnitionState, IgnitionState>(IgnitionState.Ignite);

                    off.AddTransition(IgnitionState.Drive, drive);
                    off.AddTransition(IgnitionState.Ignite, ignite);

                    drive.AddTransition(IgnitionState.Ignite, ignite);
                    drive.AddTransition(IgnitionState.Off, off);

                    ignite.AddTransition(IgnitionState.Off, off);
                    ignite.AddTransition(IgnitionState.Drive, drive);

                    this.AddState(off);
                    this.AddState(drive);
                    this.AddState(ignite);
                }

                protected override void SetInitialCurrentState() {
                    this.SetCurrentState(states[0]);
                }
            }
        }
 }
