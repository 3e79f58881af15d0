/*
 * A deferred call on a thread-pool timer: after delayMilliseconds, once or repeatedly, or at once
 * when immediate. Dispose cancels a call still pending.
 */
using System;
using System.Threading;

namespace SOLNOTEC.Support
{
    public class SOLNOTECTimer : IDisposable
    {
        readonly Timer timer;
        volatile bool disposed;

        public SOLNOTECTimer(Action callback, int delayMilliseconds, bool repeat, bool immediate)
        {
            timer = new Timer(_ =>
            {
                if (!disposed)
                    callback();
            }, null, immediate ? 0 : delayMilliseconds, repeat ? delayMilliseconds : Timeout.Infinite);
        }

        public void Dispose()
        {
            disposed = true;
            timer.Dispose();
        }
    }
}
