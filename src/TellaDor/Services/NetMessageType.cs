namespace TellaDor.Services
{
    /// <summary>
    /// The kinds of message the simulators exchange.
    /// </summary>
    public enum NetMessageType : short
    {
        SPAWN_REQUEST = 1000,
        SPAWN_RESPONSE,
        DESTROY_REQUEST,
        TRAFFICLIGHT_INFO,
        TRAFFICLIGHT_REQUEST,
        ENVIRONMENT_INITIALFOG,
        ENVIRONMENT_FOG_LEVEL,
        ENVIRONMENT_EVENT,
        ENVIRONMENT_DEFORMABLE_SURFACE,
        ENVIRONMENT_CONFIGURATION,
        ENVIRONMENT_INITIALPRESET,
        VEHICLE_CAMERA_PIVOTS,
        PI_USERSPAWNRESPONSE,
        PI_SPAWNRESPONSE,
        PI_SPAWNDISTANCE,
        PI_EVENT,
        DEFORMABLESURFACE_THICKNESS_DEFAULT,
        DEFORMABLESURFACE_INITIALSTATUS_REQUEST,
        DEFORMABLESURFACE_INITIALSTATUS,
        DEFORMABLEMESH_INITIALSTATUS,
        REPAIR_FAILURES,
        REPAIR_FAILURE,
        INFRACTION,
        INFRACTION_POINTS,
        // A client sends its request or change under the first name; the server takes it, or
        // passes it on to the other stations, under the second.
        PI_USERSPAWNREQUEST = PI_USERSPAWNRESPONSE,
        PI_SPAWNREQUEST = PI_SPAWNRESPONSE,
        CLIENT_SEND_INITIALCONFIGURATION = ENVIRONMENT_INITIALPRESET,
        CLIENT_SEND_ENVIRONMENT = ENVIRONMENT_CONFIGURATION
    }
}
