/*
 * ScriptableObject holding a course, created in the constructor so that each new instance already
 * has one.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HUDTeachingPlanScreenData : ScriptableObject
    {
        public Teaching.Course course;

        public HUDTeachingPlanScreenData()
        {
            course = new Teaching.Course();
        }
    }
}
