using UnityEngine;

/// <summary>
/// This class contains all the game object that are not present always in our game. They are instanced when needed and destroyed afterwards.
/// </summary>
public class VehicleSounds : ScriptableObject
{
    /// <summary>
    /// The getters return these same arrays, so changing an element changes the asset.
    /// </summary>
    [SerializeField] private GameObject[] _audioPieces;
    public GameObject[] audioPieces { get => _audioPieces; }

    [SerializeField] private GameObject[] _audioManagers;
    public GameObject[] AudioManagers { get => _audioManagers; }
}
