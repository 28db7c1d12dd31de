/*
 * Tracked-vehicle input module that quantizes stick axes into -1, 0 or 1 commands for the left and
 * right tracks of the ITracks component. Each Update first passes on the block-sticks button
 * state. It then reads either one joystick, mixing forwards and sideways axes into track commands,
 * or two joysticks with one axis per track, depending on jostickMode.
 */
using System;
using UnityEngine;
using Assert = UnityEngine.Assertions.Assert;

namespace VehicleDynamics.Input
{
    #region Machinery
    [Serializable]
    public class TracksInput : VehicleComponentInput<ITracks>
    {
        public enum JostickMode { Single, Double }

        [SerializeField] private JostickMode jostickMode = JostickMode.Double;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int leftTrackInputId = 255;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int rightTrackInputId = 256;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int forwardsTrackInputId = 290;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int sidewaysTrackInputId = 291;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int BlockSticksInputId = 501;

        public override void Update()
        {
            // The blocked flag is pushed every frame, and track commands are still sent afterwards
            // while blocked.
            bool IsBlocked = inputService.GetButton(BlockSticksInputId);
            component.SetBlocked(this, IsBlocked);
            if (jostickMode == JostickMode.Single)
            {
                GetInputInSingleJostick();
            }
            else
            {
                GetInputInDoubleJostick();
            }
        }

        private void GetInputInSingleJostick()
        {
            float forwardsAxis = inputService.GetAxis(forwardsTrackInputId);
            float sidewaysAxis = inputService.GetAxis(sidewaysTrackInputId);

            // Single-stick axes use a ±0.5 dead zone, so an axis must pass half travel to count.
            int forwards = step(forwardsAxis, -0.5f, 0.5f);
            int sideways = step(sidewaysAxis, -0.5f, 0.5f);

            int leftOutput = 0;
            int rightOutput = 0;

            // Forwards or backwards combined with a side input stops one track and drives the
            // other in the travel direction; for example, backwards-right gives left 0, right -1.
            // A side input alone counter-rotates the tracks, so right gives left 1, right -1, and
            // no input leaves both at 0. Example: forwards 0.7 and sideways -0.6 step to 1 and -1,
            // giving left 0, right 1.
            if (forwards > 0)
            {
                //forwards
                if (sideways > 0)
                {
                    //right
                    leftOutput = 1;
                    rightOutput = 0;
                }
                else if (sideways < 0)
                {
                    //left
                    leftOutput = 0;
                    rightOutput = 1;
                }
                else
                {
                    //pure forwards
                    leftOutput = 1;
                    rightOutput = 1;
                }
            }
            else if (forwards < 0)
            {
                //backwards
                if (sideways > 0)
                {
                    //right
                    leftOutput = 0;
                    rightOutput = -1;
                }
                else if (sideways < 0)
                {
                    //left
                    leftOutput = -1;
                    rightOutput = 0;
                }
                else
                {
                    //pure backwards
                    leftOutput = -1;
                    rightOutput = -1;
                }
            }
            else
            {
                if (sideways > 0)
                {
                    //right
                    leftOutput = 1;
                    rightOutput = -1;
                }
                else if (sideways < 0)
                {
                    //left
                    leftOutput = -1;
                    rightOutput = 1;
                }
            }

            component.SetLeftTrackInput(leftOutput);
            component.SetRightTrackInput(rightOutput);

        }

        private void GetInputInDoubleJostick()
        {
            float leftAxis = inputService.GetAxis(leftTrackInputId);
            float rightAxis = inputService.GetAxis(rightTrackInputId);

            // Two-stick mode uses a narrower ±0.1 dead zone on each track axis.
            int leftOutput = step(leftAxis, -0.1f, 0.1f);
            int rightOutput = step(rightAxis, -0.1f, 0.1f);

            component.SetLeftTrackInput(leftOutput);
            component.SetRightTrackInput(rightOutput);
        }

        /// <summary>
        /// Thresholds are strict: step(0.5, -0.5, 0.5) returns 0, step(0.51, -0.5, 0.5) returns 1,
        /// and step(-0.6, -0.5, 0.5) returns -1.
        /// </summary>
        private int step(float value, float minThreshold, float maxThreshold)
        {
            if (value > maxThreshold)
                return 1;
            if (value < minThreshold)
                return -1;
            return 0;

        }
    }
    #endregion
}
