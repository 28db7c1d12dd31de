// Stand-in for the MojoSharp scripting library's SmartTrigger: a trigger that tells when the navigation goal is entered.
using System;

namespace MojoSharp.SmartObjects
{
    public class SmartTrigger : SmartObject
    {
        public event Action<SmartTrigger> NavigationSystemGoalTriggerEnter;
    }
}
