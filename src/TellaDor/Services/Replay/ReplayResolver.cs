/*
 * Wires replay components onto GameObjects. At record time it adds recorder components to an
 * object, and at playback it instantiates the player component that matches a recorder ID.
 * Everything is created through the Zenject DiContainer, so the components' [Inject] fields are
 * filled. RecordResolve and RecordResolvePI differ only in which recorder types they pass to
 * ReplayBaseRecorder.AddRecorder, and both use the same object and container for every call.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayResolver
    {
        /// <summary>
        /// Passes 68 recorder types to AddRecorder for the same object, in this fixed order. Which
        /// ones actually end up recording depends on AddRecorder and on each recorder's own checks.
        /// For example, ReplayUserVehicleRotaryLightsRecorder's ShouldAddRecorder asks for a
        /// VehicleLightsDescriptor with at least one rotating light.
        /// </summary>
        public static void RecordResolve(GameObject go, DiContainer container)
        {
            ReplayBaseRecorder.AddRecorder<ReplayTransformRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayCameraPivotRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleWheelRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleWipersRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayWipersRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleGlassRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleBellowRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleDoorRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleLightsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleOptionalGoRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayVehicleSkinRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPedestrianAnimationRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayCyclistAnimationRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayCrossingEntityRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayMaterialRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayTrafficVehicleLightsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayTrafficVehicleWheelsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayTrafficCrashRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayTrafficBusStopsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayTrafficLightRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayEnvironmentRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayInfractionRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayInfractionPointsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayParticleSystemRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayRearviewsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleMotorBikeRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPlatesRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayWheelsPivotRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayMultiplePlatesRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayMultipleWheelsPivotRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayGraphicVehicleRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayAttachToGraphicVehicleRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPoliceLightsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplaySnowplowBladesRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplaySnowPlowRecorder>(go, container);
            // The rotary lights recorder writes the vehicle's InstanceID as its default data.
            // ReplayUserVehicleRotaryLightsPlayer reads that ID back and finds the vehicle through
            // ReplaySceneService.GetReplayObjectById, which is keyed by the InstanceID read in
            // CacheReplayFile.
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleRotaryLightsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplaySnowplowParticleSystemRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayWheelLoaderRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayDumperRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayExcavatorRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayExcavatorLoaderRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplaySandCargoAnimationRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayDeformableTerrainRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayExcavatorTracksAnimationRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayBackhoeLoaderRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayRipperRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayMachineryBladeRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayMotograderRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayLoadWeightLightsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayDeformableTerrainParticlesnRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplaySceneryCargoManagerRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleChainsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayAGXForkliftRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayAGXTransformsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPassengerAnimationRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPassengerPiecesRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayRampRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPassengerTypeRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPassengerActiveRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayOptionalCargoRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayCircuitLineRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayFreeRoutePedestrianAnimationRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayTransformScaleRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayOffsetTextureRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayTrafficVehicleParticlesRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayDolliesRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayMultipleTransformsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayActiveStatusRecorder>(go, container);
        }

        /// <summary>
        /// Adds only seven recorders: transform, wheel, lights, optional objects, graphic vehicle,
        /// material and plates. All seven also appear in RecordResolve, which adds many more, such
        /// as camera, traffic, pedestrian and machinery recorders.
        /// </summary>
        public static void RecordResolvePI(GameObject go, DiContainer container)
        {
            ReplayBaseRecorder.AddRecorder<ReplayTransformRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleWheelRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleLightsRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleOptionalGoRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayGraphicVehicleRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayMaterialRecorder>(go, container);
            ReplayBaseRecorder.AddRecorder<ReplayPlatesRecorder>(go, container);
        }

        /// <summary>
        /// Asks ReplayCompatibility for the player type paired with recorderId, then has the
        /// container add that component to go and inject it. Because of the as cast, a created
        /// component that does not implement IReplayPlayer comes back as null instead of throwing.
        /// </summary>
        public static IReplayPlayer PlayerResolve(GameObject go, RecorderID recorderId, DiContainer container)
        {
            return
                container.InstantiateComponent(ReplayCompatibility.GetPlayerForRecorder(recorderId), go) as IReplayPlayer;
        }
    }
}
