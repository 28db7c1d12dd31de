using System.Collections.Generic;

/// <summary>
/// Adds and removes that report whether the collection changed, and a random pick.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>
    /// Adds the item unless the list already holds it.
    /// </summary>
    public static bool AddWithCheck<T>(this ICollection<T> list, T item)
    {
        if (list.Contains(item)) return false;
        list.Add(item);
        return true;
    }

    public static bool RemoveWithCheck<T>(this ICollection<T> list, T item)
    {
        return list.Remove(item);
    }

    /// <summary>
    /// Adds the entry unless the key is already there.
    /// </summary>
    public static bool AddWithCheck<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        return dictionary.TryAdd(key, value);
    }

    public static bool RemoveWithCheck<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.Remove(key);
    }

    /// <summary>
    /// One of the items, each as likely; the list must hold one.
    /// </summary>
    public static T RandomPick<T>(this IList<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
