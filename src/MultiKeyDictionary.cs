using System.Collections.Generic;

/// <summary>
/// A dictionary whose values are reached by either of two keys: the primary key and its sub key.
/// </summary>
public class MultiKeyDictionary<K, L, V>
{
    private readonly Dictionary<K, V> values = new Dictionary<K, V>();
    private readonly Dictionary<L, K> primaryKeys = new Dictionary<L, K>();
    private readonly Dictionary<K, L> subKeys = new Dictionary<K, L>();

    public V this[K primaryKey] => values[primaryKey];

    public V this[L subKey] => values[primaryKeys[subKey]];

    public void Add(K primaryKey, L subKey, V value)
    {
        values.Add(primaryKey, value);
        primaryKeys.Add(subKey, primaryKey);
        subKeys.Add(primaryKey, subKey);
    }

    public K GetPrimaryKey(L subKey)
    {
        return primaryKeys[subKey];
    }

    public L GetSubKey(K primaryKey)
    {
        return subKeys[primaryKey];
    }

    public void Clear()
    {
        values.Clear();
        primaryKeys.Clear();
        subKeys.Clear();
    }
}
