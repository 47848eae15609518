namespace Rendanix.Model.Logs;

/// <summary>
/// One parameter of the action, its value as the JSON held it.
/// </summary>
public class LogMonitorParameter
{
    public string Name { get; set; }

    public string Type { get; set; }

    public object Value { get; set; }
}
