using System;
using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>
    /// One kind of item of the exercise being edited (assets, pallets, triggers, ...): its records
    /// in the exercise, found by id, and the objects that stand for them in the editor's scene.
    /// </summary>
    public class TMItemsManager<T> where T : class
    {
        private readonly Func<T, int> id;
        private readonly Func<int, T> get;
        private readonly Func<T, bool> add;
        private readonly Action<T, T> modify;
        private readonly Func<int, bool> delete;

        public TMItemsManager(Func<T, int> id, Func<int, T> get, Func<T, bool> add, Action<T, T> modify, Func<int, bool> delete)
        {
            this.id = id;
            this.get = get;
            this.add = add;
            this.modify = modify;
            this.delete = delete;
        }

        /// <summary>
        /// The scene objects of the items.
        /// </summary>
        public List<GameObject> Objects { get; } = new List<GameObject>();

        public T GetItem(int itemId) => get(itemId);

        /// <summary>
        /// A record whose id the exercise holds is copied onto the held one; else it is added.
        /// Gives the record's id.
        /// </summary>
        public int AddOrModify(T item)
        {
            T held = get(id(item));
            if (held == null) add(item);
            else if (held != item) modify(item, held);
            return id(item);
        }

        public void DeleteItem(int itemId) => delete(itemId);

        public void AddObject(GameObject item) => Objects.AddWithCheck(item);

        public void RemoveObject(GameObject item) => Objects.Remove(item);
    }
}
