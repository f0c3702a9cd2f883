/*
 * Contract to set a result callback, run a job from text, and clear the callback.
 */
using System;

namespace GALLEZA.JobHandler
{
    public interface IEventHandler
    {
        Action<string, string> Callback { set; } //result, job
        void RunJob(string input);
        void Reset();
    }
}
