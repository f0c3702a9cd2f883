// Stand-in for DryTools' Run (DryTools.Execution), which no registry serves: runs work on a background thread.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DryTools.Execution
{
    public static class Run
    {
        /// <summary>Runs the work on the thread pool, then hands the continuation a task whose Result.Value is what the work returned.</summary>
        public static void Async<T>(Func<T> work, Action<Task<StrongBox<T>>> continuation)
        {
            Task.Run(() => new StrongBox<T>(work())).ContinueWith(continuation);
        }
    }
}
