using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Helpers of the recorders and players.
    /// </summary>
    public static class ReplayUtils
    {
        /// <summary>
        /// Whether the transform (or a parent) moved since the last call; the call clears the
        /// transform's changed flag.
        /// </summary>
        public static bool HasMoved(Transform transform)
        {
            if (!transform.hasChanged) return false;
            transform.hasChanged = false;
            return true;
        }

        /// <summary>
        /// Destroys the components that nothing else requires and gives back the others, for a
        /// second pass once those are gone.
        /// </summary>
        public static List<Component> DestroyComponents(List<Component> components)
        {
            var kept = new List<Component>();
            foreach (var component in components)
            {
                if (component == null) continue;
                if (IsRequired(component, components)) kept.Add(component);
                else Object.DestroyImmediate(component);
            }
            return kept;
        }

        private static bool IsRequired(Component component, List<Component> components)
        {
            foreach (var other in component.GetComponents<Component>())
            {
                if (other == null || other == component || components.Contains(other)) continue;
                foreach (RequireComponent require in other.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                {
                    if (Requires(require, component)) return true;
                }
            }
            return false;
        }

        private static bool Requires(RequireComponent require, Component component)
        {
            var type = component.GetType();
            return (require.m_Type0 != null && require.m_Type0.IsAssignableFrom(type)) ||
                   (require.m_Type1 != null && require.m_Type1.IsAssignableFrom(type)) ||
                   (require.m_Type2 != null && require.m_Type2.IsAssignableFrom(type));
        }
    }
}
