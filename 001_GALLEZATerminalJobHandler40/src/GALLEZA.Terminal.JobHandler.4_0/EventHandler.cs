/*
 * Exposes job running to COM callers. A JobHandler built over a service agent client runs each
 * input request. Its Successful event is forwarded to a caller-supplied callback, with the result
 * and the request text escaped by JScript's escape. Exceptions from running a job or from calling
 * back are logged and not rethrown, so none reach the COM caller.
 */
using System.Runtime.InteropServices;
using DryTools.Execution;
using Microsoft.JScript;
using GALLEZA.Core.Logging;
using Exception = System.Exception;
using GALLEZA.Service.Client;

namespace GALLEZA.JobHandler
{
    [ComVisible(true)]
    public class EventHandler : IEventHandler
    {
        private readonly JobHandler _jobHandler;
        private System.Action<string, string> _callback;

        public System.Action<string, string> Callback
        {
            set
            {
                // A null assignment is ignored, so only Reset clears the callback.
                if (value != null)
                {
                    _callback = value;
                }
            }
        }

        public EventHandler()
        {
            _jobHandler = new JobHandler(AnalyticsServiceAgentClientFactory.Create());
            _jobHandler.Successful += OnSuccessful;
        }

        public void RunJob(string input)
        {
            try
            {
                _jobHandler.RunJob(input);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void Reset()
        {
            _callback = null;
        }

        private void OnSuccessful(string result, string job)
        {
            try
            {
                _callback(GlobalObject.escape(result), GlobalObject.escape(job));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
