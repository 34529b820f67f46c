/*
 * Wraps System.Timers.Timer as a component and adds pausing. A Stopwatch tracks the time since the
 * inner timer last started. Pause stops both and stores how much of the interval remains, and
 * Resume runs the inner timer with that remainder. A handler added in the constructor restores the
 * full interval and restarts the stopwatch on each tick when AutoReset is on, so periods after a
 * resumed one return to normal length. Most other members forward directly to the inner timer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Timers;

namespace Galvolix.CommonUtilities.Timers
{
    [DefaultEvent(nameof(Elapsed))]
    [DefaultProperty(nameof(Interval))]
    public class Timer : Component, ISupportInitialize
    {
        private bool _paused;
        /// <summary>
        /// The configured period in milliseconds. The inner timer's Interval can differ from this
        /// while a remainder set by Resume is pending.
        /// </summary>
        private double _interval = 100;
        private double _remainingTime;
        private readonly System.Timers.Timer _timer = new();
        private readonly Stopwatch _stopwatch = new();

        public Timer()
        {
            _timer.Elapsed += (sender, e) =>
            {
                // With AutoReset off, the inner timer stops after one tick, so neither the
                // interval nor the stopwatch is reset.
                if (_timer.AutoReset)
                {
                    _timer.Interval = _interval;
                    _stopwatch.Restart();
                }
            };
        }

        public Timer(double interval)
            : this()
        {
            Interval = interval;
        }

        [Category("Behavior")]
        [DefaultValue(100)]
        [SettingsBindable(true)]
        [TimersDescription("TimerInterval")]
        public double Interval
        {
            get => _interval;
            set
            {
                _timer.Interval = value;
                _interval = value;
            }
        }

        public bool Paused { get => _paused; private set => _paused = value; }

        public void Start()
        {
            _paused = false;
            _timer.Interval = _interval;
            _timer.Start();
            _stopwatch.Restart();
        }

        public void Stop()
        {
            _timer.Stop();
            _stopwatch.Stop();
        }

        public void Pause()
        {
            // Pausing does nothing when already paused or when the timer is not running, which
            // includes a one-shot timer that has already fired.
            if (_timer.Enabled && !_paused)
            {
                _timer.Stop();
                _stopwatch.Stop();
                _paused = true;
                // Example: an interval of 100 paused after 30 ms leaves a remainder of 70. Resume
                // uses Start rather than Restart, so the stopwatch keeps its 30 ms; pausing again
                // at a total of 80 ms leaves 20.
                _remainingTime = Math.Max(0, _interval - _stopwatch.Elapsed.TotalMilliseconds);
                // Restores the full interval on the inner timer, since it may hold only the
                // remainder after a resume.
                _timer.Interval = _interval;
            }
        }

        public void Resume()
        {
            if (_paused)
            {
                _paused = false;
                // A remainder of 0, from pausing at or past the interval, only clears the paused
                // flag and leaves the timer stopped.
                if (_remainingTime > 0)
                {
                    _timer.Interval = _remainingTime;
                    _timer.Start();
                    _stopwatch.Start();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            _timer.Dispose();
            base.Dispose(disposing);
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        [TimersDescription("TimerAutoReset")]
        public bool AutoReset
        {
            get => _timer.AutoReset;
            set => _timer.AutoReset = value;
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [TimersDescription("TimerEnabled")]
        public bool Enabled
        {
            get => _timer.Enabled;
            set => _timer.Enabled = value;
        }

        public override ISite Site
        {
            get => _timer.Site;
            set => _timer.Site = value;
        }

        [Browsable(false)]
        [DefaultValue(null)]
        [TimersDescription("TimerSynchronizingObject")]
        public ISynchronizeInvoke SynchronizingObject
        {
            get => _timer.SynchronizingObject;
            set => _timer.SynchronizingObject = value;
        }

        [Category("Behavior")]
        [TimersDescription("TimerIntervalElapsed")]
        public event ElapsedEventHandler Elapsed
        {
            // Handlers added here go onto the inner timer's event after the constructor's own
            // handler, so they run after the interval has been reset.
            add => _timer.Elapsed += value;
            remove => _timer.Elapsed -= value;
        }

        public void BeginInit() => _timer.BeginInit();

        public void Close()
        {
            // Close clears the paused flag, while Stop leaves it as it is.
            _paused = false;
            _timer.Close();
        }

        public void EndInit() => _timer.EndInit();
    }
}
