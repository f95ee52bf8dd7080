using System;
using System.Diagnostics;
using System.Threading;

namespace AIORecorder.Droid.Helpers
{
    /// <summary>
    /// The recording clock: ticks every period from its start, and its elapsed time leaves out the
    /// time spent paused.
    /// </summary>
    public class clsTimer
    {
        private readonly Action _tick;
        private readonly int _intPeriodMs;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private Timer _timer;

        public clsTimer(Action tick, int dueMs, int periodMs)
        {
            _tick = tick;
            _intPeriodMs = periodMs;
            _stopwatch.Start();
            // The callback runs on a thread-pool thread, so _tick must marshal any UI work itself.
            _timer = new Timer(_ => _tick(), null, dueMs, periodMs);
        }

        public string ElapsedTimeText => _stopwatch.Elapsed.ToString(@"hh\:mm\:ss");

        public void Pause()
        {
            _stopwatch.Stop();
            _timer?.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Resume()
        {
            _stopwatch.Start();
            // The next tick comes a full period after resuming, not the part of the period that
            // was left at pause time.
            _timer?.Change(_intPeriodMs, _intPeriodMs);
        }

        public void Stop()
        {
            _stopwatch.Stop();
            _timer?.Dispose();
            _timer = null;
        }
    }
}
