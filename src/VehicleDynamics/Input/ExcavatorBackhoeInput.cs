/*
 * Reads the excavator's joystick axes and lock buttons each frame and forwards them to the
 * excavator component, choosing the axis layout from the ISO/SAE button.
 */
using System;
using Rewired;
using TellaDor.Services;
using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ExcavatorBackhoeInput : VehicleComponentInput<IExcavator>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int swingId = 258;
        [ActionIdProperty(typeof(RewiredActions))]
        public int stickId = 257;
        [ActionIdProperty(typeof(RewiredActions))]
        public int boomId = 252;
        [ActionIdProperty(typeof(RewiredActions))]
        public int bucketId = 253;
        [ActionIdProperty(typeof(RewiredActions))]
        public int BlockingBucketId = 279;
        [ActionIdProperty(typeof(RewiredActions))]
        public int BlockSticksInputId = 501;
        [ActionIdProperty(typeof(RewiredActions))]
        public int AguilonModeInputId = 506;
        [ActionIdProperty(typeof(RewiredActions))]
        public int BlockingSwingId = 536;

        [ActionIdProperty(typeof(RewiredActions))]
        public int IsoSaeId = 551;

        public bool InvertBucketAxis;

        public override void Update()
        {
            component.SetBlocked(this, inputService.GetButton(BlockSticksInputId));
            component.SetAguilonMode(inputService.GetButton(AguilonModeInputId));
            
            var isoSae = inputService.GetButton(IsoSaeId);

            var swingAxis = inputService.GetAxis(swingId);
            
            // Holding the ISO/SAE button swaps the two joystick axes: arm follows the negated boom
            // axis and boom follows the stick axis. Otherwise arm follows the negated stick axis
            // and boom follows the boom axis.
            var armAxis = isoSae ? -inputService.GetAxis(boomId) : -inputService.GetAxis(stickId);
            var boomAxis = isoSae ? inputService.GetAxis(stickId) : inputService.GetAxis(boomId);
            
            // InvertBucketAxis negates the raw bucket axis before the lock is applied.
            var bucketAxis = InvertBucketAxis
                ? -inputService.GetAxis(bucketId)
                : inputService.GetAxis(bucketId);
            
            var blockingBucket = inputService.GetButton(BlockingBucketId);
            var blockingSwing = inputService.GetButton(BlockingSwingId);

            component.BucketLocked = blockingBucket;
            component.SwingBlocked = blockingSwing;
            component.IsoSaeMode = isoSae;
            
            component.SetSwingInput(swingAxis);
            component.SetArmInput(armAxis);
            component.SetBoomInput(boomAxis);
            
            // A locked bucket is sent zero input whatever the axis reads, for example 0 instead of
            // 0.8.
            component.SetBucketInput(blockingBucket ? 0 : bucketAxis);
        }
    }
}
