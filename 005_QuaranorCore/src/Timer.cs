/*
 * Runs a callback repeatedly on the thread pool after an initial delay, optionally stopping after
 * a set number of runs; cancelling or disposing stops it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Quaranor.Core
{
    public sealed class Timer : CancellationTokenSource, IDisposable
    {
        public Timer(
            TimerCallback callback,
            object state,
            int dueTime,
            int period,
            int limit = -1,
            LimitReachedCallback limitReachedCallback = null)
        {
            // If cancelled during the first delay, NotOnCanceled keeps the loop from ever
            // starting.
            Task.Delay(dueTime, Token)
                .ContinueWith(async (t, s) =>
                {
                    var tuple = (Tuple<TimerCallback, object>) s;

                    var count = 0;
                    // A limit of -1 means unbounded. Cancellation is checked once per cycle, and
                    // the period delay ignores the token, so a stop can lag by up to one period.
                    while (limit == -1 || count < limit)
                    {
                        if (IsCancellationRequested)
                            break;

                        Task.Run(() => tuple.Item1(tuple.Item2));
                        await Task.Delay(period);

                        count++;
                    }

                    // With limit 3, the callback starts three times, then limitReachedCallback
                    // receives state.
                    if (!IsCancellationRequested && count == limit && limitReachedCallback != null)
                    {
                        limitReachedCallback(state);
                    }
                }, Tuple.Create(callback, state), CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.NotOnCanceled |
                    TaskContinuationOptions.NotOnFaulted, TaskScheduler.Default);
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}
