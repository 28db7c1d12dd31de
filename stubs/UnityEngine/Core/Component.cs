// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: messages in the engine's order, coroutines and Invoke (engine stand-in, not the engine's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;
        internal bool awakened;

        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue?.transform;
        internal override string GetName() => gameObjectValue?.name;
        internal override void SetName(string value) { if (gameObjectValue != null) gameObjectValue.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);

        internal virtual void OnBecameActive()
        {
            if (awakened) return;
            awakened = true;
            Messages.Send(this, "Awake");
        }

        internal virtual void OnBecameInactive() { }

        internal virtual void SendDestroy()
        {
            if (awakened) Messages.Send(this, "OnDestroy");
            destroyed = true;
            live.Remove(this);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Unity refuses to destroy a Transform and logs an error instead. Here, destroying a
            // Transform destroys its whole game object.
            if (this is Transform) { gameObject.DestroyNow(); return; }
            if (gameObject.activeInHierarchy) OnBecameInactive();
            SendDestroy();
            gameObject.RemoveComponent(this);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;
        internal bool enabledCalled;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject == null || !gameObject.activeInHierarchy || !awakened) return;
                if (value) SendEnable();
                else SendDisable();
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy && !destroyed;

        internal void SetEnabledSilently(bool value) => enabledValue = value;

        internal override void OnBecameActive()
        {
            base.OnBecameActive();
            if (enabledValue && !destroyed && gameObject.activeInHierarchy) SendEnable();
        }

        internal override void OnBecameInactive()
        {
            if (enabledValue) SendDisable();
        }

        private void SendEnable()
        {
            if (enabledCalled) return;
            enabledCalled = true;
            if (this is MonoBehaviour mb) EngineHost.Register(mb);
            Messages.Send(this, "OnEnable");
        }

        private void SendDisable()
        {
            if (!enabledCalled) return;
            enabledCalled = false;
            Messages.Send(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.Invoke(this, methodName, value) as IEnumerator;
            return routine == null ? null : StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray()) if (co.Routine == routine) co.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in coroutines.ToArray()) if (co.MethodName == methodName) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray()) co.Stop();
        }

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        public void CancelInvoke() => EngineHost.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);

        internal override void OnBecameInactive()
        {
            base.OnBecameInactive();
            StopAllCoroutines();
        }

        internal override void SendDestroy()
        {
            StopAllCoroutines();
            EngineHost.CancelInvoke(this, null);
            base.SendDestroy();
        }
    }

    /// <summary>Calls a component's message methods by name through reflection, logging what they throw as the engine does.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            m = null;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod) { m = candidate; break; }
            }
            return cache[(type, name)] = m;
        }

        public static bool Has(object target, string name) => Find(target.GetType(), name) != null;

        public static object Invoke(object target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            return m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
        }

        public static void Send(object target, string name, object arg = null)
        {
            try
            {
                var result = Invoke(target, name, arg);
                // Only these three messages start a returned routine here. In Unity, messages such
                // as OnCollisionEnter also run as coroutines when they yield.
                if (result is IEnumerator routine && target is MonoBehaviour mb && (name == "Start" || name == "Awake" || name == "OnEnable"))
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
