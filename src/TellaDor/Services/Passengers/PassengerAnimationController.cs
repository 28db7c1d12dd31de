/*
 * Sets bool and float parameters on the animator found under the passenger, using the enum
 * member's name as the parameter name. Callers choose one of four parameters instead of passing
 * strings.
 */
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// Writes the passenger's animator parameters, named as the enum.
    /// </summary>
    public class PassengerAnimationController : MonoBehaviour
    {
        public enum PassengerParameter
        {
            AscendingStairs,
            DescendingStairs,
            Seated,
            Speed
        }

        /// <summary>
        /// Searched under the object on every access and never cached, so each SetBool or SetFloat
        /// call walks the children again.
        /// </summary>
        private Animator Animator => GetComponentInChildren<Animator>();

        public void SetBool(PassengerParameter parameter, bool value)
        {
            // The parameter name is the enum member's name: for example, Seated sets "Seated".
            // Renaming a member breaks the match with the animator's parameter.
            Animator.SetBool(parameter.ToString(), value);
        }

        public void SetFloat(PassengerParameter parameter, float value)
        {
            Animator.SetFloat(parameter.ToString(), value);
        }
    }
}
