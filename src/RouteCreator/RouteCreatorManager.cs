using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// The scene's route creator, beside the training manager's steps.
    /// </summary>
    public class RouteCreatorManager : MonoBehaviour
    {
    }
}
