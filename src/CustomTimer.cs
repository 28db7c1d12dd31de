/*
 * Times a using block from construction to Dispose and logs the total and per-test milliseconds to
 * Unity's console.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class CustomTimer : IDisposable
{
    private string timerName;
    private int numTest;
	Stopwatch watch;

	public CustomTimer(string timerName, int numTest)
    {
		this.timerName = timerName;
		// Counts of zero or below become 1, so the per-test division never divides by zero.
		this.numTest = (numTest>0)? numTest : 1;
        watch = Stopwatch.StartNew();
    }

	public void Dispose()
	{
		watch.Stop();
		float ms = watch.ElapsedMilliseconds;
		UnityEngine.Debug.Log(string.Format("{0} finished: {1:0.00} ms total, {2:0.000000} ms per test for {3} tests",timerName, ms, ms/numTest,  numTest));
	}
}
