/*
 * Tests for `SOLNOTECScheduler` and `SOLNOTECTimer`: a due entry fires once by name, a reset
 * before start drops queued entries, a past entry goes to `onEventMissed`, an exception from a
 * callback goes to `onException`, and a timer disposed at once never calls. `BlockingCollection`
 * with timeouts lets the test thread wait for callbacks and then prove no extra call came.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using SOLNOTEC.Support;
using Xunit;

namespace HolidayWorkday.Tests
{
    public class SupportTests
    {
        [Fact]
        public void EntryFiresOnceWithItsName()
        {
            var fired = new BlockingCollection<string>();
            // Callbacks are set in the initializer, before `scheduleStart`, so no firing can be
            // missed.
            using (var scheduler = new SOLNOTECScheduler { onEventFired = e => fired.Add(e.name) })
            {
                scheduler.scheduleEvent("reset", DateTime.Now.AddSeconds(1));
                scheduler.scheduleStart();
                Assert.True(fired.TryTake(out string name, 5000));
                Assert.Equal("reset", name);
                // No second firing within 600 ms after the first shows the entry is used up once
                // it fires.
                Assert.False(fired.TryTake(out _, 600));
            }
        }

        [Fact]
        public void ResetDropsQueuedEntries()
        {
            int calls = 0;
            using (var scheduler = new SOLNOTECScheduler())
            {
                // The same counter serves both callbacks, and `Interlocked` keeps it right if they
                // run on another thread.
                scheduler.onEventFired = scheduler.onEventMissed = e => Interlocked.Increment(ref calls);
                scheduler.scheduleEvent("reset", DateTime.Now.AddMilliseconds(300));
                scheduler.scheduleEvent("past", DateTime.Now.AddMinutes(-1));
                // The reset comes before start, so after a second neither the future entry nor the
                // past one has fired or been missed.
                scheduler.scheduleReset();
                scheduler.scheduleStart();
                Thread.Sleep(1000);
            }
            Assert.Equal(0, calls);
        }

        [Fact]
        public void PastEntryIsMissedAndAThrowingCallbackIsReported()
        {
            var errors = new BlockingCollection<Exception>();
            string fired = null;
            string missed = null;
            using (var scheduler = new SOLNOTECScheduler
            {
                onEventFired = e => fired = e.name,
                onEventMissed = e => { missed = e.name; throw new InvalidOperationException("missed"); },
                onException = (code, ex) => errors.Add(ex)
            })
            {
                // One minute in the past makes the entry missed rather than fired. The throw
                // inside `onEventMissed` must reach `onException` instead of escaping.
                scheduler.scheduleEvent("reset", DateTime.Now.AddMinutes(-1));
                scheduler.scheduleStart();
                Assert.True(errors.TryTake(out Exception error, 5000));
                Assert.Equal("missed", error.Message);
            }
            // Checked after disposal, so the missed callback has already run.
            Assert.Equal("reset", missed);
            Assert.Null(fired);
        }

        [Fact]
        public void TimerCallsOnceUnlessDisposed()
        {
            var calls = new BlockingCollection<string>();
            using (new SOLNOTECTimer(() => calls.Add("pending"), 10, false, false))
            {
                // A timer disposed straight away never calls, while the one kept alive calls
                // exactly once within the 300 ms window.
                new SOLNOTECTimer(() => calls.Add("disposed"), 10, false, false).Dispose();
                Assert.True(calls.TryTake(out string call, 5000));
                Assert.Equal("pending", call);
                Assert.False(calls.TryTake(out _, 300));
            }
        }
    }
}
