/*
 * Runs JSON job requests against a service agent client by reflection and reports the results as
 * JSON through events. A request's "method" field names a public instance method on the client
 * that takes one JObject. ExecuteJob invokes that method with the whole parsed request and packs
 * the return value into a ServiceResponse. RunJob hands ExecuteJob to Run.Async, and the callback
 * turns the response into JSON and raises Successful, or JetSuccessful for the channel overload.
 * The channel overload also routes OpenHelp requests to the context help service. Failures are
 * logged and yield null or no event.
 */
using System.Windows.Forms;
using System.Drawing;

using DryTools.Execution;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CyvaVio.CommonOffice.Interfaces.View;
using CyvaVio.CommonOffice.Presentation.Core.UI.Window.EikonJet;
using GALLEZA.Core.Composition;
using GALLEZA.Core.Logging;
using GALLEZA.Service.Client;
using GALLEZA.JobHandler.Contracts;
using System.Reflection;

namespace GALLEZA.JobHandler
{
    public class JobHandler
    {
        public delegate void SuccessHander(string result, string job);

        /// <summary>
        /// Same as SuccessHander, plus the channel the request came with, echoed back unchanged.
        /// </summary>
        public delegate void JetSuccessHander(string result, string job, string channel);

        public HtmlDocument Document { get; set; }
        private readonly IServiceAgentClient _agentClient;

        public event SuccessHander Successful;
        public event JetSuccessHander JetSuccessful;

        public JobHandler(IServiceAgentClient agentClient)
        {
            _agentClient = agentClient;
        }

        public JobHandler(IServiceAgentClient agentClient, HtmlDocument document)
        {
            this.Document = document;
            _agentClient = agentClient;
        }

        /// <summary>
        /// Returns nothing to the caller; the outcome arrives only through the Successful event.
        /// </summary>
        public void RunJob(string request)
        {
            Run.Async(() => ExecuteJob(request),
                      r => CallBackMethod(r.Result.Value));
        }

        public ServiceResponse ExecuteJob(string request)
        {
            try
            {
                // Invalid JSON throws here, and the catch below logs it and returns null. The
                // whole object, not just its data part, is passed to the operation.
                var o = JObject.Parse(request);
                var method = (string) o["method"];
                // When nothing matches, m is null and the Invoke below throws, so the request ends
                // in the catch and yields null.
                var m = FindOperation(method);
                var result = new ServiceResponse() {job = request};
                var obj = m.Invoke(_agentClient, new object[] {o});
                // A string return is treated as ready-made JSON and sent as is. Anything else,
                // including null, is wrapped in Response.d and serialized later.
                var rs = obj as string;
                if (rs != null)
                {
                    result.Json = rs;
                    
                }
                else
                {
                    result.Result = new Response() {d = obj};
                }
                

                return result;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        public void RunJob(string request, string channel)
        {
            Run.Async(() => ExecuteJob(request, channel),
                      r => JetCallBackMethod(r.Result.Value));
        }

        /// <summary>
        /// Unlike the single-argument overload, an unmatched method returns null without throwing,
        /// and the channel is copied into the response.
        /// </summary>
        public ServiceResponse ExecuteJob(string request, string channel)
        {
            try
            {
                var o = JObject.Parse(request);
                var method = (string) o["method"];

                // Matched case-insensitively, while GetMethod matches operation names by exact
                // case. Returning null makes JetCallBackMethod skip this request, since OpenHelp
                // has already sent its own reply.
                if (method.Equals("OpenHelp", System.StringComparison.OrdinalIgnoreCase))
                {
                    OpenHelp(o, channel);
                    return null;
                }

                var m = FindOperation(method);
                if (m != null)
                {
                    var result = new ServiceResponse() { job = request, channel = channel };
                    var obj = m.Invoke(_agentClient, new object[] { o });
                    if (obj is string)
                    {
                        result.Json = (string)obj;
                    }
                    else
                    {
                        result.Result = new Response() { d = obj };
                    }
                    return result;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Example: method "Foo" is accepted only if the client's runtime type has a public
        /// instance Foo whose single parameter can take a JObject, such as JObject or JToken. An
        /// overloaded name makes GetMethod throw AmbiguousMatchException, which the callers'
        /// catches log.
        /// </summary>
        private MethodInfo FindOperation(string method)
        {
            if (string.IsNullOrEmpty(method))
            {
                return null;
            }
            var m = _agentClient.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            // Rejects accessors and operators, open generic methods, and methods declared on
            // object, such as ToString.
            if (m == null || m.IsSpecialName || m.ContainsGenericParameters || m.DeclaringType == typeof(object))
            {
                return null;
            }
            var parameters = m.GetParameters();
            if (parameters.Length != 1 || !parameters[0].ParameterType.IsAssignableFrom(typeof(JObject)))
            {
                return null;
            }
            return m;
        }

        /// <summary>
        /// Uses the channel argument rather than response.channel. A null response throws and is
        /// logged.
        /// </summary>
        public void JetCallBack(ServiceResponse response, string channel)
        {
            try
            {
                var jsonData = (string.IsNullOrEmpty(response.Json))
                                   ? JetHelpers.SerializeObject(response.Result)
                                   : response.Json;
                JetSuccessful(jsonData, response.job, channel);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void OpenHelp(JObject obj, string channel)
        {
            // A missing data or topic field throws here. From ExecuteJob that exception is caught
            // and logged, so no reply is sent.
            var topic = ((string)obj["data"]["topic"]).Trim();
            var help = IoC.Get<IContextSensitiveHelp>();
            help.Show(topic);
            
            // The reply carries no job text, so receivers get a null job for help requests.
            var resp = new ServiceResponse() {channel = channel, Json = "{}"};
            // the caller expects an empty object back
            JetCallBackMethod(resp);
        }

        public string GetRTParameter()
        {
            return _agentClient.GetRTParameter();
        }

        public string GetSymbolTypes()
        {
            return _agentClient.GetSymbolTypes();
        }

        /// <summary>
        /// Reads the DPI from a throwaway form's Graphics. On any failure, both values stay 0.
        /// </summary>
        public static Dpi GetScreenDpi()
        {
            Dpi dpi = new Dpi();
            try
            {
                Form test = new Form();
                Graphics g = test.CreateGraphics();
                dpi.Dpix = g.DpiX;
                dpi.Dpiy = g.DpiY;
                test.Dispose();

            }
            catch (System.Exception exception)
            {
                Log.Error(exception);
            }
            return dpi;
        }

        private void CallBackMethod(ServiceResponse response)
        {
            try
            {
                // Json is used when it is not empty; otherwise the Response wrapper holding d is
                // serialized.
                var jsonData = (string.IsNullOrEmpty(response.Json))
                                   ? JetHelpers.SerializeObject(response.Result)
                                   : response.Json;
                Successful(jsonData, response.job);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void JetCallBackMethod(ServiceResponse response)
        {
            try
            {
                // Null arrives for OpenHelp, unmatched methods and failed jobs, and no event is
                // raised then.
                if (response != null)
                {

                    var jsonData = (string.IsNullOrEmpty(response.Json))
                                       ? JetHelpers.SerializeObject(response.Result)
                                       : response.Json;
                    JetSuccessful(jsonData, response.job, response.channel);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }

        }
    }

    public class Dpi
    {
        public float Dpix { get; set; }
        
        public float Dpiy { get; set; }
    }
}
