using System;

namespace Quaranor.Core
{
    /// <summary>
    /// Start and stop are paired by msg, so both calls need the same text; the disposable form ends
    /// even on an early return inside a using.
    /// </summary>
    public interface IBenchmarker
    {
        /// <summary>
        /// Use a using statement around a set of instructions works you want to wrap a benchmark around
        /// This form is most useful for wrapping an IObservable action in DoWhileLoading operations.
        /// </summary>
        IDisposable Benchmark( string msg );

        /// <summary>
        /// Use when you are unable to Wrap a benchmark around a set of instructions.
        /// StopBenchmark(msg) should be called when you want the benchmark to end.
        /// </summary>
        /// <param name="msg"></param>
        void StartBenchmark( string msg );

        /// <summary>
        /// Stop the benchmark specified in StartBenchmark
        /// </summary>
        /// <param name="msg"></param>
        void StopBenchmark( string msg );
    }
}
