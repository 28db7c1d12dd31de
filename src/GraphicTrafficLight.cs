/*
 * A traffic light graphic that hides every halo child at start, in edit mode as well, and raises
 * OnBarrierCollision when a non-trigger collider enters its trigger.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GraphicTrafficLight : MonoBehaviour
{
    [SerializeField]
    public int _id;
    public int ID { get => _id; }

    public GameObject _Halo;

    public event System.Action OnBarrierCollision;

    // Start is called before the first update frame
    void Start()
    {
        foreach (Transform t in _Halo.transform)
        {
            t.gameObject.SetActive(false);
        }
    }

    [ContextMenu("Fill")]
    void Fill() {
        _id = transform.GetSiblingIndex();
        // Takes the third child as the halo.
        _Halo = transform.GetChild(2).gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (ObjectUtil.IsNotNull(OnBarrierCollision))
            if (!other.isTrigger)
                OnBarrierCollision.Invoke();
    }
}
