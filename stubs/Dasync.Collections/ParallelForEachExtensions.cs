// Stand-in for Dasync.Collections' ParallelForEachAsync: runs an async action on every item, with at
// most the given number running at once; cancelling stops new items from starting.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dasync.Collections
{
    public static class ParallelForEachExtensions
    {
        public static async Task ParallelForEachAsync<T>(this IEnumerable<T> collection, Func<T, Task> asyncItemAction,
            int maxDegreeOfParallelism, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (maxDegreeOfParallelism < 1)
                throw new ArgumentOutOfRangeException(nameof(maxDegreeOfParallelism));
            var running = new List<Task>();
            using (var slots = new SemaphoreSlim(maxDegreeOfParallelism))
            {
                try
                {
                    foreach (var item in collection)
                    {
                        await slots.WaitAsync(cancellationToken).ConfigureAwait(false);
                        running.Add(RunAsync(item));
                    }
                }
                finally
                {
                    // Items already started finish before this returns or throws.
                    await Task.WhenAll(running.ToArray()).ContinueWith(_ => { }, TaskScheduler.Default).ConfigureAwait(false);
                }
                await Task.WhenAll(running).ConfigureAwait(false);

                async Task RunAsync(T item)
                {
                    try
                    {
                        await asyncItemAction(item).ConfigureAwait(false);
                    }
                    finally
                    {
                        slots.Release();
                    }
                }
            }
        }
    }
}
