/*
 * Treats DataBusKeys as equal when their ids match and uses the id as the hash; a null on either
 * side never matches.
 */
using TellaDor.Services;
using System.Collections.Generic;

public class DataBusKeyComparer : IEqualityComparer<DataBusKey> {
    public bool Equals(DataBusKey x, DataBusKey y) {
        if (x == null || y == null) return false;
        return x.id == y.id;
    }

    public int GetHashCode(DataBusKey obj) {
        return obj.id;
    }
}
