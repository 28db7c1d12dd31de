/*
 * Holds up to three post-processing profile prefabs for one daytime: main, rearview and passenger.
 * When that daytime is applied, PostProcessingManager instantiates each non-null prefab and skips
 * any left empty.
 */
using System;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    [Serializable]
    public class PostProcessingModifier
    {
        [SerializeField] GameObject _mainPostProcessingProfile;
        [SerializeField] GameObject _rearviewPostProcessingProfile;
        /// <summary>
        /// Backs PassengerPostProcessingProfile despite the shorter field name.
        /// </summary>
        [SerializeField] GameObject _passengerProcessingProfile;

        public GameObject MainPostProcessingProfile
        {
            get { return _mainPostProcessingProfile; }
            set { _mainPostProcessingProfile = value; }
        }

        public GameObject RearviewPostProcessingProfile
        {
            get { return _rearviewPostProcessingProfile; }
            set { _rearviewPostProcessingProfile = value; }
        }

        public GameObject PassengerPostProcessingProfile
        {
            get { return _passengerProcessingProfile; }
            set { _passengerProcessingProfile = value; }
        }
    }
}
