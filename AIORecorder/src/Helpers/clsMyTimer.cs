/*
 * Wraps System.Threading.Timer to report the time elapsed since Start: each tick calls the stored
 * callback with DateTime.Now minus the start time, on a thread-pool thread. Pause and Resume do
 * nothing until Start has created a timer, and after Stop they stay inert until Start runs again.
 */
using System;
using System.Threading;

namespace AIORecorder.Helpers
{
    public sealed class clsMyTimer
    {
        Timer _timer;

        private TimerCallback _callback;
        private int _millisecondsDueTime;
        private int _millisecondsPeriod;

        private DateTime _startTime;
        /// <summary>
        /// Measured from Start, so it keeps counting through a Pause and includes the paused span
        /// after Resume.
        /// </summary>
        public TimeSpan ElapsedTime
        {
            get { return DateTime.Now - _startTime; }
        }

        public clsMyTimer()
        {

        }

        public void Start(TimerCallback callback, int millisecondsDueTime, int millisecondsPeriod, bool immediateExecution = false)
        {
            _callback = callback;
            _millisecondsDueTime = millisecondsDueTime;
            _millisecondsPeriod = millisecondsPeriod;
            _startTime = DateTime.Now;

            if (immediateExecution)
            {
                // Runs the callback once on the caller's thread before the timer exists, with an
                // elapsed time near zero.
                Timer_Event(ElapsedTime);
            }
            // Disposing any previous timer lets Start be called again to restart without leaving a
            // second timer ticking.
            _timer?.Dispose();
            // Timer_Event ignores the state argument and reads ElapsedTime fresh on each tick.
            _timer = new Timer(Timer_Event, ElapsedTime, _millisecondsDueTime, _millisecondsPeriod);
        }

        private void Timer_Event(object state)
        {
            _callback(ElapsedTime);
        }

        public void Pause()
        {
            _timer?.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        public void Resume()
        {
            // Restarts with the full due time, not with the part of the interval that remained at
            // Pause.
            _timer?.Change(_millisecondsDueTime, _millisecondsPeriod);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
            _millisecondsDueTime = _millisecondsPeriod = System.Threading.Timeout.Infinite;
        }
    }
}
