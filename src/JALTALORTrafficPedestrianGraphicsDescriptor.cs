/*
 * Picks a random pedestrian prefab from a serialized list and has the creation service build it.
 * Once it loads, the result is parented at this object's origin with no rotation and handed to the
 * caller's callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TellaDor.Services;

public class JALTALORTrafficPedestrianGraphicsDescriptor : MonoBehaviour
{
    [SerializeField] private List<GameObject> _pedestrianMeshes;
    [Inject] private IGameObjectCreationService _gameObjectCreationService;

    private System.Action<GameObject> onPedestrianSpawn;

    public IReadOnlyList<GameObject> pedesetrianMeshes => _pedestrianMeshes.AsReadOnly();

    public GameObject SelectRandomMesh(bool onlyMen)
    {
        if(_pedestrianMeshes != null){
            // With onlyMen set, the pick is from indices 0 to 4, so the list needs at least five
            // entries.
            return _pedestrianMeshes[Random.Range(0, onlyMen ? 5 : _pedestrianMeshes.Count)];
        }
        return null;
    }

    public void CreateRandomPedestrian(System.Action<GameObject> onPedestrianSpawn, bool onlyMen = false)
    {
        var pedestrianPrefab = SelectRandomMesh(onlyMen);
        // The callback is kept in a single field. If a second request comes before the first one
        // loads, both results go to the newer callback.
        this.onPedestrianSpawn = onPedestrianSpawn;

        if (pedestrianPrefab != null)
        {
            _gameObjectCreationService.NetCreate(pedestrianPrefab, OnPedestrianLoaded);
        }
    }

    void OnPedestrianLoaded(GameObject pedestrian)
    {
        if (pedestrian != null)
        {
            pedestrian.transform.parent = gameObject.transform;
            pedestrian.transform.localPosition = Vector3.zero;
            pedestrian.transform.localRotation = Quaternion.identity;
            onPedestrianSpawn.Invoke(pedestrian);
        }
    }
}
