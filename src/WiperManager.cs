/*
 * Animates a wiper purely through shader properties on the first child renderer, using its own
 * clock instead of an Animator. While play is set, UpdateWipers advances _time each fixed step.
 * The whole part of _time counts sweeps and starts a pause that eases the position back to 0 on
 * each new cycle; the fraction sets a forward or reverse position and two intensities. Clearing
 * play lets the current sweep finish, then SetStop fades everything to zero, resets _time and ends
 * the loop.
 */
using System.Collections;
using UnityEngine;

public class WiperManager : MonoBehaviour
{
    public enum WiperState
    {
        STOP,
        FORWARD,
        REVERSE
    }

    public bool play = false;
    public float _speed = 1;
    
    
    public WiperState _wiperState;
    public float _time;
    
    
    /// <summary>
    /// Number of whole cycles completed, compared with the floor of _time to detect the start of a
    /// new cycle.
    /// </summary>
    public int _cycles;
    public float timeSleep = 1;
    public float timeSleepStop = 1;
    public float _wiperMaxIntensity = 1;
    public float _wiperMinIntensity = 0.8f;
    /// <summary>
    /// Clock step per second of delta time at _speed 1, so one cycle of _time takes about 20
    /// seconds plus the pause.
    /// </summary>
    private float _suma = 0.05f;
    private float _wiperIntensityForward = 1;
    private float _wiperIntensityReverse = 1;

    private Renderer _renderer;
    private MaterialPropertyBlock _block;
    private bool _enabledSleep;
    private bool _stopSleep = true;
    private bool _stop;
    /// <summary>
    /// Cycle number at which a requested stop takes effect.
    /// </summary>
    private int _stopCycles = 0;
    private float _wiperPosition;

    void Start()
    {
        // Sets a global shader value shared by every material that reads WindshieldIntensity.
        Shader.SetGlobalFloat("WindshieldIntensity", 1);
        _renderer = GetComponentInChildren<Renderer>();
        _block = new MaterialPropertyBlock();
    }
    bool _update;

    void Update()
    {
        if (play)
        {
            if (!_update)
            {
                StartCoroutine("UpdateWipers");
            }
        }
    }

    private IEnumerator UpdateWipers()
    {
        _update = true;
        while (_update)
        {
            // Clearing this ends the Sleep coroutine from the previous pause on its next step.
            _enabledSleep = false;
            int cycles = Mathf.FloorToInt(_time);
            // Example: _time passing from 0.98 to 1.01 gives cycles 1 against _cycles 0, so the
            // position eases to 0 for timeSleep seconds while _time stays put, then the sweep
            // restarts.
            if (_cycles != cycles)
            {
                StartCoroutine("Sleep", _wiperPosition);
                yield return new WaitForSeconds(timeSleep);
                _cycles = cycles;
            }

            float normalizedTime = _time % 1;
            SetWiperState(normalizedTime);
            switch (_wiperState)
            {
                case WiperState.FORWARD:
                    SetForward(normalizedTime);
                    break;
                case WiperState.REVERSE:
                    SetReverse(normalizedTime);
                    break;
                case WiperState.STOP:
                    SetStop();
                    break;
            }


            CalculateIntensity();
            SetProperties("_WiperPosition", _wiperPosition);
            _time += _suma * Time.deltaTime * _speed;

            yield return new WaitForFixedUpdate();
        }
    }

    private void SetWiperState(float normalizedTime)
    {
        if (play)
            _stop = false;
        else
        {
            // Records the stop target once: clearing play at cycle 2 stops when the count reaches
            // 3, after the current sweep and the pause that follows it.
            if (!_stop)
            {
                _stop = true;
                _stopCycles = _cycles + 1;
            }

            if (_stopCycles.Equals(_cycles))
            {
                _wiperState = WiperState.STOP;
            }
        }

        // Once STOP is set with play off, the phase is no longer tracked, so STOP holds and
        // SetStop runs.
        if (play || (!play && !_wiperState.Equals(WiperState.STOP)))
        {
            _stopSleep = false;
            if (normalizedTime >= 0 && normalizedTime <= 0.5f)
            {
                _wiperState = WiperState.FORWARD;
            }
            else if (normalizedTime > 0.5f)
            {
                _wiperState = WiperState.REVERSE;
            }
        }
    }

    private void SetStop()
    {
        if (_stopSleep) return;
        _stopSleep = true;
        StartCoroutine("SetStopSleep");
    }

    private IEnumerator SetStopSleep()
    {
        bool stopFinish = false;
        while (!stopFinish)
        {
            StartCoroutine("SleepStop", _wiperPosition);
            yield return new WaitForSeconds(timeSleepStop);
            StopCoroutine("SleepStop");
            stopFinish = true;
            // Ending the loop here lets Update start a new one with _time back at 0 when play is
            // set again.
            _time = 0;
            _update = false;
        }
    }

    private void SetForward(float normalizedTime)
    {
        _wiperPosition = normalizedTime / 0.5f;
    }

    private void SetReverse(float normalizedTime)
    {
        normalizedTime -= 0.5f;
        _wiperPosition = 1f - normalizedTime / 0.5f;
    }

    private void CalculateIntensity()
    {
        switch (_wiperState)
        {
            case WiperState.FORWARD:
                _wiperIntensityForward = _wiperMaxIntensity;
                SetProperties("_WiperIntensityForward", _wiperIntensityForward);
                // The reverse side is dimmed only after the first cycle, so the first forward
                // sweep keeps its starting value of 1.
                if (_cycles > 0)
                {
                    _wiperIntensityReverse = _wiperMinIntensity;
                    SetProperties("_WiperIntensityReverse", _wiperIntensityReverse);
                }

                break;
            case WiperState.REVERSE:
                _wiperIntensityReverse = _wiperMaxIntensity;
                SetProperties("_WiperIntensityReverse", _wiperIntensityReverse);
                _wiperIntensityForward = _wiperMinIntensity;
                SetProperties("_WiperIntensityForward", _wiperIntensityForward);
                break;
            case WiperState.STOP:
                break;
        }
    }

    private IEnumerator Sleep(float wiperPositionStartedLerping)
    {
        float timeStartedLerping = Time.time;
        _enabledSleep = true;
        while (_enabledSleep)
        {
            float timeSinceStarted = Time.time - timeStartedLerping;
            // Mathf.Lerp clamps its factor, so the position stays at 0 after timeSleep seconds
            // until the loop clears _enabledSleep.
            float percentageComplete = timeSinceStarted / timeSleep;

            _wiperPosition = Mathf.Lerp(wiperPositionStartedLerping, 0, percentageComplete);
            SetProperties("_WiperPosition", _wiperPosition);


            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator SleepStop(float wiperPositionStartedLerping)
    {
        float timeStartedLerping = Time.time;
            // Runs until SetStopSleep stops it by name after timeSleepStop seconds; the clamped
            // lerp leaves the values at 0 from then on.
            while (true)
            {
                float timeSinceStarted = Time.time - timeStartedLerping;
                float percentageComplete = timeSinceStarted / timeSleepStop;

                _wiperPosition = Mathf.Lerp(wiperPositionStartedLerping, 0, percentageComplete);
                SetProperties("_WiperPosition", _wiperPosition);

                float wiperIntensityForward =
                    Mathf.Lerp(_wiperIntensityForward, 0, percentageComplete);
                SetProperties("_WiperIntensityForward", wiperIntensityForward);
                float wiperIntensityReverse =
                    Mathf.Lerp(_wiperIntensityReverse, 0, percentageComplete);
                SetProperties("_WiperIntensityReverse", wiperIntensityReverse);

                yield return new WaitForFixedUpdate();
            }
    }

    private void SetProperties(string propertyName, float value) {
        // Reading the block first keeps the other wiper properties already set on the renderer.
        _renderer.GetPropertyBlock(_block);
        _block.SetFloat(propertyName, value);
        _renderer.SetPropertyBlock(_block);
    }
}
