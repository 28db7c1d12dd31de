using System;

namespace TellaDor.Services
{
    /// <summary>
    /// A pool of entity instances, got by name or prefab and released for reuse.
    /// </summary>
    public interface IAbstractEntityPool<T>
    {
        T GetObject(string name);
        T GetObject(T prefab);
        void GetObject(string name, Action<T> onLoad);
        void GetObject(T prefab, Action<T> onLoad);
        void ReleaseObject(T obj);
    }
}
