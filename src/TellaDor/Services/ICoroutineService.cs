using System;
using System.Collections.Generic;
using MovementEffects;

namespace TellaDor.Services
{
    /// <summary>
    /// Runs float-yielding routines on behalf of callers that are not components; each caller's
    /// routines can be stopped together.
    /// </summary>
    public interface ICoroutineService : IGlobalService
    {
        void CallDelayed(float delay, Action action);
        IEnumerator<float> StartCoroutine(object owner, IEnumerator<float> coroutine);
        IEnumerator<float> StartCoroutine(object owner, IEnumerator<float> coroutine, Segment segment);
        float WaitUntilDone(object owner, IEnumerator<float> coroutine);
        void StopCoroutine(object owner, IEnumerator<float> coroutine);
        void StopAllCoroutines(object owner);
    }
}
