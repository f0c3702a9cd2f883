using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALLEZA.Service.Client
{
    /// <summary>
    /// The analytics service agent: serves the RT parameter and the symbol types from its settings,
    /// to the host's form and, as jobs by name, to the page.
    /// </summary>
    public class AnalyticsServiceAgentClient : IServiceAgentClient
    {
        private readonly JObject _settings;

        public AnalyticsServiceAgentClient(JObject settings)
        {
            _settings = settings;
        }

        public object GetRTParameter(JObject request)
        {
            // Returns the JToken itself, or null when the key is missing.
            return _settings["RTParameter"];
        }

        public object GetSymbolTypes(JObject request)
        {
            return _settings["SymbolTypes"];
        }

        // Explicit, so that a job's method name finds only the public form above.
        string IServiceAgentClient.GetRTParameter()
        {
            // Gives null for a missing key and throws if the value is not a primitive.
            return (string)_settings["RTParameter"];
        }

        string IServiceAgentClient.GetSymbolTypes()
        {
            // Compact JSON, e.g. ["RIC","ISIN"]; a missing key throws NullReferenceException.
            return _settings["SymbolTypes"].ToString(Formatting.None);
        }
    }
}
