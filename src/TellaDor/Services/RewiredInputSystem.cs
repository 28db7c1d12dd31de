/*
 * Turns polling of a Rewired Player into per-action callbacks. Subscriptions are kept as multicast
 * delegates in three tables keyed by action id, one each for presses, releases and axes, and
 * Update polls every subscribed action each frame and raises the matching delegate. Axis callbacks
 * fire only when the value differs from the last one seen, which lastAxisValues holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The input service on Rewired: reads the player's actions and raises the press, release and
    /// axis events of the subscribed actions in the frame they happen.
    /// </summary>
    public class RewiredInputSystem : MonoBehaviour, IInputService, IGlobalService, IInitializable
    {
        [Inject] private InputHelper inputHelper;

        private Player player;
        private readonly Dictionary<int, Action<InputEventData>> pressed = new Dictionary<int, Action<InputEventData>>();
        private readonly Dictionary<int, Action<InputEventData>> released = new Dictionary<int, Action<InputEventData>>();
        private readonly Dictionary<int, Action<InputEventData>> axes = new Dictionary<int, Action<InputEventData>>();
        private readonly Dictionary<int, float> lastAxisValues = new Dictionary<int, float>();

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// The player is fetched lazily so the getters still reach it if they are called before
        /// Initialize has run.
        /// </summary>
        private Player Player => player ?? (player = inputHelper.Player);

        public void Initialize()
        {
            player = inputHelper.Player;
        }

        public void GlobalInitialization()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public bool GetButton(int actionId) => Player.GetButton(actionId);
        public bool GetButtonDown(int actionId) => Player.GetButtonDown(actionId);
        public bool GetButtonUp(int actionId) => Player.GetButtonUp(actionId);
        public double GetButtonTimePressed(int actionId) => Player.GetButtonTimePressed(actionId);
        public float GetAxis(int actionId) => Player.GetAxis(actionId);

        public void SubscribeButtonPressed(Action<InputEventData> callback, int actionId) => Add(pressed, callback, actionId);
        public void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId) => Remove(pressed, callback, actionId);
        public void SubscribeButtonReleased(Action<InputEventData> callback, int actionId) => Add(released, callback, actionId);
        public void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId) => Remove(released, callback, actionId);

        public void SubscribeAxis(Action<InputEventData> callback, int actionId)
        {
            // The baseline is taken only for the first subscriber of an action, so a first Update
            // with an unchanged value stays silent and later subscribers do not reset it.
            if (!axes.ContainsKey(actionId)) lastAxisValues[actionId] = GetAxis(actionId);
            Add(axes, callback, actionId);
        }

        public void UnsubscribeAxis(Action<InputEventData> callback, int actionId) => Remove(axes, callback, actionId);

        private static void Add(Dictionary<int, Action<InputEventData>> table, Action<InputEventData> callback, int actionId)
        {
            table.TryGetValue(actionId, out var current);
            // A missing entry gives null, and null + callback is the callback alone; subscribing
            // the same callback twice makes it run twice per event.
            table[actionId] = current + callback;
        }

        private static void Remove(Dictionary<int, Action<InputEventData>> table, Action<InputEventData> callback, int actionId)
        {
            if (!table.TryGetValue(actionId, out var current)) return;
            // Removes the last matching occurrence of callback, and removing one that was never
            // added leaves the delegate unchanged; the entry is dropped once no callback remains.
            current -= callback;
            if (current == null) table.Remove(actionId);
            else table[actionId] = current;
        }

        private void Update()
        {
            // Keys are copied to arrays because a callback may subscribe or unsubscribe during
            // Raise, and changing a dictionary while enumerating it throws.
            foreach (var actionId in pressed.Keys.ToArray())
                if (GetButtonDown(actionId)) Raise(pressed, actionId);
            foreach (var actionId in released.Keys.ToArray())
                if (GetButtonUp(actionId)) Raise(released, actionId);
            foreach (var actionId in axes.Keys.ToArray())
            {
                float value = GetAxis(actionId);
                // The comparison is exact, so any change at all raises the event, and an action
                // with no baseline always raises.
                if (lastAxisValues.TryGetValue(actionId, out var last) && last == value) continue;
                lastAxisValues[actionId] = value;
                Raise(axes, actionId);
            }
        }

        private void Raise(Dictionary<int, Action<InputEventData>> table, int actionId)
        {
            // The table is looked up again because an earlier callback in the same Update may have
            // removed this action's entry; the event carries the action's current axis and button
            // state.
            if (table.TryGetValue(actionId, out var callback))
                callback(new InputEventData(actionId, GetAxis(actionId), GetButton(actionId)));
        }
    }
}
