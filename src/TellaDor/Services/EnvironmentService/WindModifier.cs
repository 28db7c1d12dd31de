/*
 * Serializable wind settings for the environment, tagged as the WIND modifier. They hold one Sets
 * entry per TIntensity value, and each entry has a wind strength, one direction vector per
 * TDirection value and the modifiers it depends on. The constructors fill these lists with
 * defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Services.EnvironmentService
{

	[Serializable]
	public partial class WindModifier: ModifierEnvironment
	{
		[Serializable]
		public partial class Sets
		{
			/// <summary>
			/// Intensity need by the wind modifier this have difidents levels
			/// </summary>
			[SerializeField][Tooltip("Intensidad del viento")] private float _intensityWind;
			public Sets()
			{
				_modifiersNeeded = new List<ModifierEnvironment>();
				if(_directionWind == null){
					// Four zero vectors are added, one per TDirection value, so index 0 is NORTH
					// and index 3 is WEST.
					TDirection[] directions = (TDirection[])System.Enum.GetValues(typeof(TDirection));
					_directionWind = new List<Vector3>();
					for(int i = 0; i < directions.Length; i++){
						_directionWind.Add(new Vector3());
					}
				}
			}
			public List<Vector3> DirectionWind => _directionWind;
			public float IntensityWind => _intensityWind;
			[SerializeField] protected List<ModifierEnvironment> _modifiersNeeded;
			public List<ModifierEnvironment> ModifiersNeeded
			{
				get => _modifiersNeeded;
				set => _modifiersNeeded = value;
			}
		}

		[SerializeField] private List<Sets> _sets;
		private WindModifier()
		{
			_modifierType = TModifiers.WIND;
			if(_sets == null){
				// With four TIntensity values this builds four default Sets, indexed from NONE at
				// 0 to HIGH at 3.
				TIntensity[] intensities = (TIntensity[])System.Enum.GetValues(typeof(TIntensity));
				_sets = new List<Sets>();
				for(int i = 0; i < intensities.Length; i++){
					_sets.Add(new Sets());
				}
			}
		}
		public List<Sets> SetsModifier{
			get=>_sets;
			set=>_sets = value;
		}
        public override TModifiers ModifierType{
			get => _modifierType;
		} 
	}
}
