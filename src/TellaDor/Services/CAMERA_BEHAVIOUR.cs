namespace TellaDor.Services
{
    /// <summary>
    /// How a logic camera follows its pivot or target.
    /// </summary>
    public enum CAMERA_BEHAVIOUR
    {
        NONE,
        CLONE_TRANSFORM,
        FREE,
        ORBITAL,
        PARENT,
        HEAD_OUT,
        VR,
        SIM_DRIVER,
        SIM_DRIVER_DETACHED,
        SIM_DVR,
        FORK_FOLLOW,
        BUCKET_FOLLOW,
        ROTATING_SEAT,
        PARENT_FOLLOW,
        BLOCK_TRANSFORM,
        SMOOTH_FOLLOW,
    }
}
