// Stand-in for the host framework's JetHelpers (CyvaVio.CommonOffice.Presentation.Core.UI.Window.EikonJet): hands on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace CyvaVio.CommonOffice.Presentation.Core.UI.Window.EikonJet
{
    public static class JetHelpers
    {
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
