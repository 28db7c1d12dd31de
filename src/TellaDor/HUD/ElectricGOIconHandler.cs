/*
 * Blinks the electric Go icon by switching its alpha between 1 and 0 every half second. The
 * routine runs in the coroutine service with this handler as owner, and GoBlinkerCoroutine(false)
 * stops it through StopAllCoroutines(this).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// ELECTRIC INSTRUMENTS - Go Signal
    /// </summary>
    public class ElectricGOIconHandler
    {
        
        private HDES_ElectricGOIcon _descriptor;
        
        private ICoroutineService _coroutineService;
        
        public ElectricGOIconHandler (HDES_ElectricGOIcon descriptor, ICoroutineService coroutineService)
        {
            _descriptor = descriptor;
            _coroutineService = coroutineService;
        }

        internal void SetInitialValues()
        {
            if (ObjectUtil.IsNotNull(_descriptor.gOIcon))
                SetActive(_descriptor.gOIcon, false);
        }

        public void GoBlinkerCoroutine(bool active)
        {
            if (active)
                _coroutineService.StartCoroutine(this, ElectricGOBlinker());
            else
                _coroutineService.StopAllCoroutines(this);
        }

        private IEnumerator<float> ElectricGOBlinker()
        {
            // The loop ends by itself if the icon becomes null; otherwise it runs until stopped.
            while (ObjectUtil.IsNotNull(_descriptor.gOIcon))
            {
                SetActive(_descriptor.gOIcon, true);
                yield return CoroutineUtils.WaitForSeconds(0.5f);

                SetActive(_descriptor.gOIcon, false);
                yield return CoroutineUtils.WaitForSeconds(0.5f);
            }
        }
        
        public void SetActive(Image sprite, bool set)
        {
            // Color is a struct, so the copy is edited and written back. Only alpha changes,
            // leaving the Image enabled and its RGB intact.
            Color color = sprite.color;
            color.a = set ? 1f : 0f;
            sprite.color = color;
        }
    }
}
