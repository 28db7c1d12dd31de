/*
 * Maps every recorder identifier in the table to the Type of the player that replays its data, so
 * code that meets an id in a replay file can find which player class to build. The static
 * constructor fills the table once, before the class is first used. GetPlayerForRecorder is the
 * only way to read it. Entries hold types rather than instances, so a lookup hands back a type and
 * creates nothing.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
	public static class ReplayCompatibility
	{
		/// <summary>
		/// A const is compiled into the code of callers, so a change to this marker only reaches
		/// other assemblies once they are rebuilt.
		/// </summary>
		public const string EndOfFile = "@EF";

		/// <summary>
		/// Keyed by RecorderID, so each id has at most one player type, and an id missing from the
		/// table has none.
		/// </summary>
		private static Dictionary<RecorderID, Type> idToPlayer;

		/// <summary>
		/// The runtime runs this once, before any member is first used, so the table is ready when
		/// GetPlayerForRecorder reads it. If Init throws, every later use of the class throws
		/// TypeInitializationException.
		/// </summary>
		static ReplayCompatibility()
		{
			Init();
		}

		private static void Init()
		{
			// The collection initializer calls Add for each pair, so a second entry with an id
			// already present throws ArgumentException during static initialization. To support a
			// new recorder, add its id and player type here as one more pair.
			idToPlayer = new Dictionary<RecorderID, Type>
			{
			   { RecorderID.TRANSFORM_RECORDER, typeof(ReplayTransformPlayer) },
			   { RecorderID.CAMERA_PIVOT_RECORDER,typeof(ReplayCameraPivotPlayer) },
			   { RecorderID.USER_VEHICLE_WHEELS_RECORDER,typeof(ReplayUserVehicleWheelPlayer)},
			   { RecorderID.USER_VEHICLE_WIPERS_RECORDER,typeof(ReplayUserVehicleWipersPlayer)},
			   { RecorderID.USER_VEHICLE_GLASS_RECORDER,typeof(ReplayUserVehicleGlassPlayer)},
			   { RecorderID.USER_VEHICLE_BELLOWS_RECORDER,typeof(ReplayUserVehicleBellowPlayer)},
			   { RecorderID.USER_VEHICLE_DOORS_RECORDER,   typeof(ReplayUserVehicleDoorPlayer)},
			   { RecorderID.USER_VEHICLE_LIGHTS_RECORDER,typeof(ReplayUserVehicleLightsPlayer)},
			   { RecorderID.USER_VEHICLE_OPTIONAL_GO_RECORDER,typeof(ReplayUserVehicleOptionalGoPlayer)},
			   { RecorderID.PEDESTRIAN_ANIMATION_RECORDER, typeof(ReplayPedestrianAnimationPlayer)},
			   { RecorderID.CYCLIST_ANIMATION_RECORDER, typeof(ReplayCyclistAnimationPlayer) },
			   { RecorderID.RENDERER_MATERIAL_RECORDER,typeof(ReplayMaterialPlayer)},
			   { RecorderID.TRAFFIC_PARTICLES_RECORDER,typeof(ReplayTrafficVehicleParticlesPlayer)},
			   { RecorderID.TRAFFIC_LIGHTS_RECORDER,typeof(ReplayTrafficVehicleLightsPlayer)},
			   { RecorderID.TRAFFIC_WHEELS_RECORDER,typeof(ReplayTrafficVehicleWheelsPlayer)},
			   { RecorderID.TRAFFIC_BUS_STOP_RECORDER,typeof(ReplayTrafficBusStopsPlayer)},
			   { RecorderID.TRAFFIC_LIGHT_RECORDER,typeof(ReplayTrafficLightPlayer)},
			   { RecorderID.TRAFFIC_CRASH_RECORDER,typeof(ReplayTrafficCrashPlayer)},
			   { RecorderID.ENVIRONMENT_RECORDER,typeof(ReplayEnvironmentPlayer)},
			   { RecorderID.VEHICLE_SKIN_RECORDER,typeof(ReplayVehicleSkinPlayer)},
			   { RecorderID.PARTICLE_SYSTEM_RECORDER,typeof(ReplayParticleSystemPlayer)},
			   { RecorderID.SNOW_PLOW_PARTICLE_RECORDER, typeof(ReplaySnowplowParticleSystemPlayer)},
			   { RecorderID.REARVIEWS_RECORDER, typeof(ReplayRearviewsPlayer)},
			   { RecorderID.USER_VEHICLE_HANDLEBARS_RECORDER, typeof(ReplayUserVehicleHandleBar)},
			   { RecorderID.SNOW_PLOW_BLADE, typeof(ReplaySnowplowBladesPlayer)},
			   { RecorderID.CROSSING_ENTITY_RECORDER, typeof(ReplayCrossingEntityPlayer)},
			   { RecorderID.GRAPHIC_VEHICLE_RECORDER, typeof(ReplayGraphicVehiclePlayer)},
			   { RecorderID.SNOW_PLOW_RECORDER, typeof(ReplaySnowPlowPlayer)},
			   { RecorderID.ROTARY_LIGHTS_RECORDER, typeof(ReplayUserVehicleRotaryLightsPlayer)},
			   { RecorderID.EXCAVATOR_TRACKS_RECORDER,typeof(ReplayExcavatorTracksAnimationPlayer) },
			   { RecorderID.CHAINS_RECORDER,typeof(ReplayUserVehicleChainsPlayer)},
			   { RecorderID.PLATES_RECORDER,typeof(ReplayPlatesPlayer)},
			   { RecorderID.WHEEL_PIVOT_RECORDER, typeof(ReplayWheelsPivotPlayer)},
			   { RecorderID.MULTIPLE_PLATES_RECORDER, typeof(ReplayMultiplePlatesPlayer)},
			   { RecorderID.MULTIPLE_WHEEL_PIVOT_RECORDER, typeof(ReplayMultipleWheelsPivotPlayer)},
			   { RecorderID.BACKHOE_LOADER_RECORDER, typeof(ReplayBackhoeLoaderPlayer)},
			   { RecorderID.MACHINE_BLADE_RECORDER, typeof(ReplayMachineryBladePlayer)},
			   { RecorderID.RIPPER_RECORDER, typeof(ReplayRipperPlayer)},
			   { RecorderID.SAND_CARGO_RECORDER,typeof(ReplaySandCargoAnimationPlayer) },
			   { RecorderID.DEFORMABLE_TERRAIN_RECORDER, typeof(ReplayDeformableTerrainPlayer)},
			   { RecorderID.WHEEL_LOADER_RECORDER, typeof(ReplayWheelLoaderPlayer)},
			   { RecorderID.DUMPER_RECORDER, typeof(ReplayDumperPlayer)},
			   { RecorderID.EXCAVATOR_RECORDER, typeof(ReplayExcavatorPlayer)},
			   { RecorderID.PASSENGER_ANIMATION,typeof(ReplayPassengerAnimationPlayer)},
			   { RecorderID.PASSENGER_PIECES_RECORDER, typeof(ReplayPassengerPiecesPlayer)},
			   { RecorderID.RAMP_RECORDER,typeof(ReplayRampPlayer)},
			   { RecorderID.PASSENGER_TYPE,typeof(ReplayPassengerTypePlayer)},
			   { RecorderID.PASSENGER_ACTIVE,typeof(ReplayPassengerActivePlayer)},
			   { RecorderID.OPTIONAL_CARGO,typeof(ReplayOptionalCargoPlayer)},
			   { RecorderID.ATTACH_TO_GRAPHICVEHICLE,typeof(ReplayAttachToGraphicVehiclePlayer)},
			   { RecorderID.POLICE_LIGHT, typeof(ReplayPoliceLightsPlayer)},
			   { RecorderID.AGX_FORKLIFT_RECORDER,typeof(ReplayAGXForkliftPlayer)},
			   { RecorderID.AGX_TRANSFORMS_RECORDER,typeof(ReplayAGXTransformsPlayer)},
			   { RecorderID.WIPERS_RECORDER,typeof(ReplayWipersPlayer)},
			   { RecorderID.CIRCUIT_LINE_RECORDER,typeof(ReplayCircuitLinePlayer)},
			   { RecorderID.FREE_ROUTE_ANIMATION, typeof(ReplayFreeRoutePedestrianAnimationPlayer)},
			   { RecorderID.TRANSFORM_SCALE_RECORDER, typeof(ReplayTransformScalePlayer)},
			   { RecorderID.LOAD_WEIGHT_LIGHTS, typeof(ReplayLoadWeightLightsPlayer) },
			   { RecorderID.EXTENSIBLE_PARTICLES,typeof(ReplayDeformableTerrainParticlesPlayer)},
			   { RecorderID.EXCAVATOR_LOADER,typeof(ReplayExcavatorLoaderPlayer)},
			   { RecorderID.SCENERY_CARGO_MANAGER,typeof(ReplaySceneryCargoManagerPlayer)},
			   { RecorderID.INFRACTION, typeof(ReplayInfractionPlayer)},
			   { RecorderID.INFRACTION_POINTS, typeof(ReplayInfractionPointsPlayer)},
			   { RecorderID.MOTORGRADER, typeof(ReplayMotograderPlayer)},
			   { RecorderID.OFFSET_TEXTURE_RECORDER, typeof(ReplayOffsetTexturePlayer)},
			   { RecorderID.DOLLIES_RECORDER, typeof(ReplayDolliesPlayer)},
			   { RecorderID.MULTIPLE_TRANSFORM_RECORDER, typeof(ReplayMultipleTransformsPlayer)},
			   { RecorderID.ACTIVE_RECORDER, typeof(ReplayActiveStatusPlayer)},

			};
		}

		public static Type GetPlayerForRecorder(RecorderID recorder)
		{
			// The indexer throws KeyNotFoundException for an id with no entry, such as
			// END_GAMEOBJECT, so callers must pass only ids listed in the table.
			return idToPlayer[recorder];
		}
	}
}
