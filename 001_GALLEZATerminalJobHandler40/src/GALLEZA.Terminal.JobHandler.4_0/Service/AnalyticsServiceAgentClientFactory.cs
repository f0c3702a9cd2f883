using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace GALLEZA.Service.Client
{
    public static class AnalyticsServiceAgentClientFactory
    {
        /// <summary>
        /// Creates the client from the settings file beside this assembly (where it was loaded from, also when shadow-copied).
        /// </summary>
        public static IServiceAgentClient Create()
        {
            // CodeBase is a file URI; LocalPath turns it into a plain path and unescapes
            // characters such as spaces.
            var folder = Path.GetDirectoryName(new Uri(typeof(AnalyticsServiceAgentClient).Assembly.CodeBase).LocalPath);
            // A missing file or invalid JSON throws here, so no client is created.
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(folder, "AnalyticsServiceAgent.json")));
            return new AnalyticsServiceAgentClient(settings);
        }
    }
}
