using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Holds inactive instances by entity name under its own GameObject, hands them out and takes
    /// them back.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        private readonly Dictionary<string, Stack<GameObject>> available = new Dictionary<string, Stack<GameObject>>();
        private readonly List<GameObject> all = new List<GameObject>();

        public static GameObjectPool Create()
        {
            return new GameObject("GameObject Pool").AddComponent<GameObjectPool>();
        }

        public bool IsAnyAvaliable(string name)
        {
            return available.TryGetValue(name, out var stack) && stack.Count > 0;
        }

        /// <summary>
        /// Puts an object in the pool, inactive, as free for the name.
        /// </summary>
        public void Add(string name, GameObject obj)
        {
            if (!all.Contains(obj)) all.Add(obj);
            Store(name, obj);
        }

        /// <summary>
        /// Takes a free object of that name out of the pool and activates it.
        /// </summary>
        public GameObject Get(string name)
        {
            var obj = available[name].Pop();
            obj.transform.SetParent(null, true);
            obj.SetActive(true);
            return obj;
        }

        /// <summary>
        /// Takes an object back as free for its name (without the clone suffix).
        /// </summary>
        public void Release(GameObject obj)
        {
            Add(obj.name.RemoveCloneSuffix(), obj);
        }

        /// <summary>
        /// Destroys every object the pool has held, and the pool.
        /// </summary>
        public void Destroy()
        {
            foreach (var obj in all)
                if (obj != null) Destroy(obj);
            all.Clear();
            available.Clear();
            Destroy(gameObject);
        }

        private void Store(string name, GameObject obj)
        {
            if (!available.ContainsKey(name)) available.Add(name, new Stack<GameObject>());
            if (available[name].Contains(obj)) return;
            obj.SetActive(false);
            obj.transform.SetParent(transform, true);
            available[name].Push(obj);
        }
    }
}
