// Stand-in for agx.Timer of the native physics library: milliseconds of game time since it was (re)started.
namespace agx
{
    public class Timer
    {
        private double start;
        private bool running;

        public Timer(bool startImmediately) { reset(startImmediately); }

        public void reset(bool startAfterReset)
        {
            start = UnityEngine.Time.time;
            running = startAfterReset;
        }

        public double getTime() => running ? (UnityEngine.Time.time - start) * 1000.0 : 0.0;
    }
}
