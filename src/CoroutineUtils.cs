/*
 * Returns float yield values for Timing-driven coroutines: a timed wait, or zero to resume on the
 * next frame.
 */
using MovementEffects;
using UnityEngine;

public class CoroutineResult<T> 
{
	public T result;
}

public class CoroutineUtils
{
	public static float WaitForSeconds(float waitTime)
	{
		return Timing.WaitForSeconds (waitTime);	
	}

	public static float WaitForTheNextFrame()
	{
		return 0;
	}

}
