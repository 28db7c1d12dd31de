/*
 * Shows the exercise time from the injected time manager as mm:ss. ShowComponent subscribes to
 * exercise completion and starts a coroutine that redraws the time once per real-time second until
 * the manager reports a negative time or the exercise completes.
 */
using TellaDor.Services;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_Timer : AbstractHComponent
    {
        /// <summary>
        /// Created once in InitializeComponent and reused on every tick; realtime waits ignore
        /// Time.timeScale.
        /// </summary>
        private WaitForSecondsRealtime _waitForSecRT;
        [Inject]
        protected ExerciseTimeManager JaltalorTimeManager;
        protected HDES_IG_Timer TimerDescriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _waitForSecRT = new WaitForSecondsRealtime(1);
            base.InitializeComponent(screen, descriptor);
            ParseDescriptor(descriptor);
        }

        public override void ShowComponent(object screenData)
        {
            if (ObjectUtil.IsNotNull(JaltalorTimeManager))
            {
                JaltalorTimeManager.OnExerciseCompleted += OnExerciseCompleted;
                StartCoroutine(UpdateShowTime());
            }
        }

        void OnExerciseCompleted()
        {
            StopAllCoroutines();
        }

        protected IEnumerator UpdateShowTime()
        {
            float time;
            do
            {
                time = JaltalorTimeManager.GetTime();
            
                // A negative reading is drawn as 00:00, and the do-while then exits, so the last
                // tick shows zero.
                SetShowTime(time < 0f ? 0f : time);
                yield return _waitForSecRT;
            } while (time >= 0f);
        }

        protected virtual void SetShowTime(float showTime)
        {
            if (showTime < 0f)
                showTime = 0f;

            var timeSpan = TimeSpan.FromSeconds(showTime);

            // Only the minutes and seconds components appear, so 125.7 seconds shows "02:05".
            string time = timeSpan.ToString(@"mm\:ss");

            TimerDescriptor.TimerText.text = string.Format("<mspace=0.35em>" + time + "</mspace>");
        }

        private void OnDestroy()
        {
            if(ObjectUtil.IsNotNull(JaltalorTimeManager))
                JaltalorTimeManager.OnExerciseCompleted -= OnExerciseCompleted;
        }

        protected virtual void ParseDescriptor(IHComponentDescriptor descriptor)
        {
            TimerDescriptor = (HDES_IG_Timer)descriptor;
        }
    }
}
