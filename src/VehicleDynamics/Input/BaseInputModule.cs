/*
 * Base for input modules that turn input service actions into vehicle values. Init stores the
 * vehicle and input service that subclasses rely on; FixedUpdate, Update and Dispose are empty
 * hooks to override, and SetValue is the write target used by SetListValue. The nested
 * serializable classes hold name, action id and value rows for lists edited in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;
using Rewired;

namespace VehicleDynamics.Input
{
    public abstract class BaseInputModule
    {
        public bool enabled = false;

        protected IVehicle vehicle;

        protected bool isReady = false;

        protected TellaDor.Services.IInputService inputService;

        [Serializable]
        public class InputToValue
        {
            public string name;

            [ActionIdProperty(typeof(RewiredActions))]
            public int actionId;

            public int value;

            public InputToValue(string name, int value, int actionId)
            {
                this.name = name;
                this.value = value;
                this.actionId = actionId;
            }
        }

        [Serializable]
        public class SeveralInputToValue
        {
            public string name;

            [ActionIdProperty(typeof(RewiredActions))]
            public int[] actionsId;

            public int value;

            public SeveralInputToValue() { }
        }

        [Serializable]
        public class InputToDefaultValue
        {
            public string name;

            [ActionIdProperty(typeof(RewiredActions))]
            public int actionId;

            public InputToDefaultValue(string name, int actionId)
            {
                this.name = name;
                this.actionId = actionId;
            }
        }

        public virtual void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            vehicle = v;
            this.inputService = inputService;
        }

        public virtual void FixedUpdate() { }
        public virtual void Update() { }

        /// <summary>
        /// Once inputService has been seen as non-null, the result is cached in isReady and never
        /// checked again.
        /// </summary>
        public virtual bool IsReady()
        {
            if (!isReady)
            {
                isReady = ObjectUtil.IsNotNull(inputService);
            }
            return isReady;
        }

        /// <summary>
        /// Walks the list in order and uses only the first entry whose action reports down, so
        /// earlier entries take priority; if none is down, nothing is written.
        /// </summary>
        protected void SetListValue(List<InputToValue> inputList, int id)
        {
            foreach (InputToValue inputToValue in inputList)
            {
                if (IsButtonDown(inputToValue.actionId))
                {
                    SetValue(id, inputToValue.value);
                    break;
                }
            }
        }

        /// <summary>
        /// Same first-match rule, but the value goes to a callback instead of SetValue.
        /// </summary>
        protected void SetListValue(List<InputToValue> inputList, Action<int> doWithValue)
        {
            foreach (InputToValue inputToValue in inputList)
            {
                if (IsButtonDown(inputToValue.actionId))
                {
                    doWithValue.Invoke(inputToValue.value);
                    break;
                }
            }
        }

        /// <summary>
        /// Empty by default, so SetListValue(list, id) has no effect unless a subclass overrides
        /// this, as AxisInput does.
        /// </summary>
        protected virtual void SetValue(int idValue, int value)
        {
        }
       
        protected bool IsButtonDown(int actionId)
        {
            return inputService.GetButtonDown(actionId);
        }

        protected bool IsButton(int actionId)
        {
            return inputService.GetButton(actionId);
        }

        public virtual void Dispose() { }
    }
}
