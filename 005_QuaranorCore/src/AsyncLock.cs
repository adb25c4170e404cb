/*
 * Provides mutual exclusion for async code. LockAsync waits on a one-slot semaphore and yields a
 * disposable whose Dispose frees that slot, so the lock is held for the span of a using block.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Quaranor.Core
{
    public sealed class AsyncLock
    {
    
     /// <summary>
     /// One completed task holding the single shared Releaser, handed to every caller, so an
     /// uncontended lock allocates no new task.
     /// </summary>
     private readonly Task<IDisposable> m_releaser;
 
     private readonly SemaphoreSlim m_semaphore = new SemaphoreSlim(1, 1);
 
     public AsyncLock()
     {
         m_releaser = Task.FromResult((IDisposable)
                                      new Releaser(this));
     }
 
     public Task<IDisposable> LockAsync(CancellationToken ct=default)
     {
         var wait = m_semaphore.WaitAsync(ct);
         // If the wait finished synchronously, the cached task is returned; otherwise a
         // continuation yields the same releaser.
         return wait.Status == TaskStatus.RanToCompletion ? 
                    m_releaser :
                    wait.ContinueWith((_, state) => 
                                      (IDisposable)state, 
                       m_releaser.Result, ct, 
                       TaskContinuationOptions.ExecuteSynchronously, 
                       TaskScheduler.Default);
     }
 
     private sealed class Releaser : IDisposable
     {
         private readonly AsyncLock m_toRelease;
 
         internal Releaser(AsyncLock toRelease) { m_toRelease = toRelease; }
 
         /// <summary>
         /// Each Dispose frees one slot, so dispose once per acquisition.
         /// </summary>
         public void Dispose() { m_toRelease.m_semaphore.Release(); }
     }
        
        
    }
}
