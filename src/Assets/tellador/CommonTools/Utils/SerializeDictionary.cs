/*
 * Wraps a Dictionary so Unity can serialize it. Before serialization every entry is copied into
 * the public _keys and _values lists, which Unity can store, and after deserialization the
 * dictionary is rebuilt from them pair by pair. All IDictionary members pass through to the
 * MyDictionary property. Its getter creates an empty dictionary with the stored comparer whenever
 * the backing field is null, so reads never see a null dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

namespace Assets.tellador.CommonTools.Utils
{
    [System.Serializable]
    public class SerializeDictionary <TKey, TValue>: IDictionary <TKey, TValue>, ISerializationCallbackReceiver
    {
        private Dictionary<TKey, TValue> _dictionary;
        private IEqualityComparer <TKey> _comparer;
        
        public Dictionary <TKey, TValue> MyDictionary
        {
            // Lazy creation uses _comparer, so a dictionary recreated this way keeps the comparer
            // chosen at construction; a null comparer gives the default one.
            get { return _dictionary ?? (_dictionary = new Dictionary <TKey, TValue>(_comparer)); }
            set { _dictionary = value;  }
        }

        /// <summary>
        /// Parallel lists in which index i of _keys pairs with index i of _values. They mirror the
        /// dictionary only right after OnBeforeSerialize.
        /// </summary>
        public List<TKey> _keys = new List<TKey>();
        public List<TValue> _values = new List<TValue>();

        public SerializeDictionary()
        {
            _keys = new List<TKey>();
            _values = new List<TValue>();

            _comparer = EqualityComparer <TKey>.Default;
            MyDictionary = new Dictionary<TKey, TValue>(_comparer);
        }

        /// <summary>
        /// Leaves _keys and _values to their field initializers; the given comparer also governs
        /// key equality after deserialization.
        /// </summary>
        public SerializeDictionary(IEqualityComparer<TKey> comparer)
        {
            _comparer = comparer;
            MyDictionary = new Dictionary <TKey, TValue>(_comparer);
        }
        
        // save the dictionary to lists
        public void OnBeforeSerialize()
        {
            // Clearing first stops entries from earlier passes piling up. For {a:1, b:2} the lists
            // become [a, b] and [1, 2], in the dictionary's enumeration order.
            _keys.Clear();
            _values.Clear();
            foreach(var kvp in MyDictionary)
            {
                _keys.Add(kvp.Key);
                _values.Add(kvp.Value);
            }
        }

        // load dictionary from lists
        public void OnAfterDeserialize()
        {
            MyDictionary.Clear();

            // Only the first min(key count, value count) pairs load, so 3 keys and 2 values give 2
            // entries. A duplicate key makes Dictionary.Add throw ArgumentException.
            for(int i = 0; i < Mathf.Min(_keys.Count, _values.Count); i++)
                MyDictionary.Add(_keys[i], _values[i]);
        }
        
        public IEnumerator <KeyValuePair <TKey, TValue> > GetEnumerator()
        {
            return MyDictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        public void Add(KeyValuePair <TKey, TValue> item)
        {
            MyDictionary.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            MyDictionary.Clear();
        }

        public bool Contains(KeyValuePair <TKey, TValue> item)
        {
            return MyDictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair <TKey, TValue>[] array, int arrayIndex)
        {
        }

        public bool Remove(KeyValuePair <TKey, TValue> item)
        {
            // Removes by key alone; the value in item is not compared.
            return MyDictionary.Remove(item.Key);
        }

        public int Count
        {
            get { return MyDictionary == null ? 0 : MyDictionary.Count; }
        }

        public bool IsReadOnly { get { return false; } }

        public void Add(TKey key, TValue value)
        {
            MyDictionary.Add(key, value);
        }

        public bool ContainsKey(TKey key)
        {
            return MyDictionary.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            return MyDictionary.Remove(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return MyDictionary.TryGetValue(key, out value);
        }

        public TValue this[TKey key]
        {
            get
            {
                if(MyDictionary == null) throw new KeyNotFoundException();
                return MyDictionary[key];
            }
            set
            {
                if(MyDictionary == null) MyDictionary = new Dictionary <TKey, TValue>();
                MyDictionary[key] = value;
            }
        }

        public ICollection <TKey> Keys
        {
            get
            {
                if(MyDictionary == null) MyDictionary = new Dictionary <TKey, TValue>();
                return MyDictionary.Keys;
            }
        }
        public ICollection <TValue> Values
        {
            get
            {
                if(MyDictionary == null) MyDictionary = new Dictionary<TKey, TValue>();
                return MyDictionary.Values;
            }
        }
    }
}
