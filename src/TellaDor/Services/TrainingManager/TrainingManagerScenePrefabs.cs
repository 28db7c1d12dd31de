using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The prefabs the exercise scripts instantiate, held on the training manager's scene object.
    /// </summary>
    public class TrainingManagerScenePrefabs : MonoBehaviour
    {
    }
}
