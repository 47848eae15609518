using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rendanix.Model.Logs;

/// <summary>
/// What the action returned; the members the writer does not read are kept as the JSON held them.
/// </summary>
public class LogMonitorReturnInformation
{
    public int HttpStatusCode { get; set; }

    [JsonExtensionData]
    public IDictionary<string, JToken> Others { get; set; }
}
