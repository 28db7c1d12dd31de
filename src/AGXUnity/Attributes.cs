/*
 * Declares attributes that tag fields, properties, methods and classes with inspector-related
 * settings. Most are plain markers; FloatSliderInInspector keeps a min and max,
 * InvokableInInspector keeps a label and a play-state flag, and ClampAboveZeroInInspector can test
 * a value for being strictly positive, or non-negative when zero is accepted.
 */
using System;
using UnityEngine;

namespace AGXUnity
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ShowInInspector : Attribute
    {
    }

    /// <summary>
    /// Applies to properties only, unlike the field-or-property markers around it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreSynchronization : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class FloatSliderInInspector : Attribute
    {
        private float m_min = 0f;
        private float m_max = 0f;

        public float Min
        {
            get
            {
                return m_min;
            }
        }

        public float Max
        {
            get
            {
                return m_max;
            }
        }

        /// <summary>
        /// Stores both bounds as given; nothing here checks that min is below max.
        /// </summary>
        public FloatSliderInInspector(float min, float max)
        {
            m_min = min;
            m_max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class InvokableInInspector : Attribute
    {
        public string Label = string.Empty;
        public bool OnlyInStatePlay = false;

        /// <summary>
        /// Both arguments are optional, so the bare attribute yields an empty label and no
        /// play-state restriction.
        /// </summary>
        public InvokableInInspector(string label = "", bool onlyInStatePlay = false)
        {
            Label = label;
            OnlyInStatePlay = onlyInStatePlay;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ClampAboveZeroInInspector : Attribute
    {
        /// <summary>
        /// When true, zero passes validation alongside positive values.
        /// </summary>
        private bool m_acceptZero = false;

        public ClampAboveZeroInInspector(bool acceptZero = false)
        {
            m_acceptZero = acceptZero;
        }

        /// <summary>
        /// Dispatches on the exact runtime type of value, so a null value throws at GetType; vector
        /// types are checked per component and numeric types against zero.
        /// </summary>
        public bool IsValid(object value)
        {
            Type type = value.GetType();
            if (type == typeof(Vector4))
                return IsValid((Vector4)value);
            else if (type == typeof(Vector3))
                return IsValid((Vector3)value);
            else if (type == typeof(Vector2))
                return IsValid((Vector2)value);
            else if (type == typeof(DefaultAndUserValueFloat))
            {
                DefaultAndUserValueFloat floatValue = (DefaultAndUserValueFloat)value;
                return floatValue.Value > 0f || (m_acceptZero && floatValue.Value == 0f);
            }
            else if (type == typeof(DefaultAndUserValueVector3))
            {
                DefaultAndUserValueVector3 vectorValue = (DefaultAndUserValueVector3)value;
                // Reuses the Vector3 overload on the wrapped value.
                return IsValid(vectorValue.Value);
            }
            else if (type == typeof(int))
                return (int)value > 0 || (m_acceptZero && (int)value == 0);
            else if (type == typeof(float))
                return (float)value > 0f || (m_acceptZero && (float)value == 0f);
            else if (type == typeof(double))
                return (double)value > 0d || (m_acceptZero && (double)value == 0d);
            else if (value is IComparable)
            {
                // CompareTo is positive above zero and 0 at zero, so lowering the threshold from 0
                // to -1 lets an exact zero pass.
                int returnCheck = m_acceptZero ? -1 : 0;
                return (value as IComparable).CompareTo(0f) > returnCheck;
            }
            else
                return true;
        }

        /// <summary>
        /// Every component must pass; e.g. (1, 0, 2, 3) fails unless zero is accepted, and any
        /// negative component always fails.
        /// </summary>
        public bool IsValid(Vector4 value)
        {
            return (value[0] > 0f || (m_acceptZero && value[0] == 0f)) &&
                   (value[1] > 0f || (m_acceptZero && value[1] == 0f)) &&
                   (value[2] > 0f || (m_acceptZero && value[2] == 0f)) &&
                   (value[3] > 0f || (m_acceptZero && value[3] == 0f));
        }

        public bool IsValid(Vector3 value)
        {
            return (value[0] > 0f || (m_acceptZero && value[0] == 0f)) &&
                   (value[1] > 0f || (m_acceptZero && value[1] == 0f)) &&
                   (value[2] > 0f || (m_acceptZero && value[2] == 0f));
        }

        public bool IsValid(Vector2 value)
        {
            return (value[0] > 0f || (m_acceptZero && value[0] == 0f)) &&
                   (value[1] > 0f || (m_acceptZero && value[1] == 0f));
        }
    }

    /// <summary>
    /// Can be placed on classes only, once each.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DoNotGenerateCustomEditor : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class AllowRecursiveEditing : Attribute
    {
    }
}
