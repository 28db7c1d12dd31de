// Stand-in for UNET's 3D client-move callback: the server's check of a client's reported pose (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public delegate bool ClientMoveCallback3D(ref Vector3 position, ref Vector3 velocity, ref Quaternion rotation);
}
