/*
 * Course button for a FSM-driven HUD. On selection it publishes its CourseInfo. When the base
 * class sends FSM data, it copies the course into a new teaching-plan object and stores that in
 * the global "gCourseInfo" FSM variable. ApplyData fills the course fields from a Teaching.Course.
 */
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.HUD;
using UnityEngine;

    public class HButtonCourseAction: HFsmEventButton
    {
        [SerializeField]
        protected CourseInfo courseData;

        protected override void SendData(PlayMakerFSM playMakerFsm) {
            // A fresh ScriptableObject is created on every send. If the global variable is
            // missing, the object is simply not stored.
            HUDTeachingPlanScreenData teachingPlanData = ScriptableObject.CreateInstance<HUDTeachingPlanScreenData>();
            teachingPlanData.course.ID = courseData.ID;
            teachingPlanData.course.Name = courseData.Name.text;
            teachingPlanData.course.Description = courseData.Description;
            teachingPlanData.course.Exercise = courseData.Exercises;
            FsmObject fsmCourseInfo = FsmVariables.GlobalVariables.GetFsmObject("gCourseInfo");
            if (ObjectUtil.IsNotNull(fsmCourseInfo))
                fsmCourseInfo.Value = teachingPlanData;
        }

        public override void ProcessOnSelect() {
            eventHUB.Publish<CourseInfo>(courseData);
        }

        public override void ApplyData(object data) {
            // The cast throws if data is some other type. A null course returns early and leaves
            // the shown values unchanged.
            Teaching.Course toShowCourse = (Teaching.Course)data;
            if (toShowCourse == null)
                return;
            courseData.Name.text = toShowCourse.Name;
            courseData.ID = toShowCourse.ID;
            courseData.Description = toShowCourse.Description;
            courseData.Exercises = toShowCourse.Exercise;
        }

        protected override void SetValues() {
        }

        /// <summary>
        /// Hides the inherited ToString with a static version that returns the type's full name.
        /// </summary>
        public new static string ToString()
        {
            return typeof(HButtonCourseAction).ToString();
        }
    
    }
