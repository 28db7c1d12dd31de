using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Gives a GameObject several gameplay tags at once.
/// </summary>
public class MultiTag : MonoBehaviour
{
    public List<Tags> Tags = new List<Tags>();

    public void AddTag(Tags tag)
    {
        if (!Tags.Contains(tag)) Tags.Add(tag);
    }

    public bool ContainsTag(Tags tag)
    {
        return Tags.Contains(tag);
    }

    public bool ContainsAnyTagInList(IEnumerable<Tags> tags)
    {
        return tags.Any(Tags.Contains);
    }

    /// <summary>
    /// The tags of this object that are in the list.
    /// </summary>
    public IEnumerable<Tags> GetAnyTagInLists(IEnumerable<Tags> tags)
    {
        return tags.Where(Tags.Contains).Distinct();
    }
}
