/*
 * Watches the wall clock on a background thread and hands queued entries to the callbacks: an entry
 * whose time is reached is fired, one found well past its time is missed, and a jump of the wall
 * clock against the elapsed time is reported as a clock change. Callbacks may queue or reset
 * entries; an exception they throw goes to onException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace SOLNOTEC.Support
{
    /// <summary>
    /// One queued entry: its name and the time it is due.
    /// </summary>
    public class SOLNOTECScheduleEvent
    {
        public string name;
        public DateTime datetime;

        public SOLNOTECScheduleEvent(string name, DateTime datetime)
        {
            this.name = name;
            this.datetime = datetime;
        }
    }

    public class SOLNOTECScheduler : IDisposable
    {
        /// <summary>
        /// How often the clock is read.
        /// </summary>
        const int checkMilliseconds = 250;
        /// <summary>
        /// An entry found later than this past its time is missed rather than fired.
        /// </summary>
        static readonly TimeSpan missedAfter = TimeSpan.FromSeconds(5);
        /// <summary>
        /// A drift of the wall clock against elapsed time beyond this is a clock change.
        /// </summary>
        static readonly TimeSpan clockTolerance = TimeSpan.FromSeconds(2);

        public Action<string> onConsole;
        public Action<string, Exception> onException;
        public Action<SOLNOTECScheduleEvent> onEventFired;
        public Action<SOLNOTECScheduleEvent> onEventMissed;
        public Action<TimeSpan> onClockChanged;

        readonly object lockEvents = new object();
        readonly List<SOLNOTECScheduleEvent> events = new List<SOLNOTECScheduleEvent>();
        readonly ManualResetEvent stopped = new ManualResetEvent(false);
        Thread thread;

        public void scheduleEvent(string name, DateTime when)
        {
            onConsole?.Invoke($"SOLNOTECScheduler: scheduleEvent {name} at {when}.");
            lock (lockEvents)
            {
                events.Add(new SOLNOTECScheduleEvent(name, when));
            }
        }

        public void scheduleReset()
        {
            lock (lockEvents)
            {
                events.Clear();
            }
        }

        /// <summary>
        /// Starts watching the clock; a second call while it runs does nothing.
        /// </summary>
        public void scheduleStart()
        {
            lock (lockEvents)
            {
                if (thread != null)
                    return;
                thread = new Thread(watch) { IsBackground = true, Name = "SOLNOTECScheduler" };
                thread.Start();
            }
        }

        void watch()
        {
            DateTime lastNow = DateTime.Now;
            Stopwatch elapsed = Stopwatch.StartNew();
            while (!stopped.WaitOne(checkMilliseconds))
            {
                DateTime now = DateTime.Now;
                TimeSpan jump = now - lastNow - elapsed.Elapsed;
                lastNow = now;
                elapsed.Restart();

                List<SOLNOTECScheduleEvent> due;
                lock (lockEvents)
                {
                    due = events.Where(e => e.datetime <= now).OrderBy(e => e.datetime).ToList();
                    events.RemoveAll(due.Contains);
                }
                if (jump.Duration() > clockTolerance)
                    invoke("onClockChanged", () => onClockChanged?.Invoke(jump));
                foreach (SOLNOTECScheduleEvent e in due)
                {
                    if (now - e.datetime > missedAfter)
                        invoke("onEventMissed", () => onEventMissed?.Invoke(e));
                    else
                        invoke("onEventFired", () => onEventFired?.Invoke(e));
                }
            }
        }

        void invoke(string callback, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                onException?.Invoke("SOLNOTECScheduler." + callback, ex);
            }
        }

        public void Dispose()
        {
            stopped.Set();
        }
    }
}
