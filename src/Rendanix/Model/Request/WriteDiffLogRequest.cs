namespace Rendanix.Model.Request;

/// <summary>
/// A data change: the data before and after it.
/// </summary>
public class WriteDiffLogRequest
{
    public string DiffType { get; set; }

    public string BeforeData { get; set; }

    public string AfterData { get; set; }

    public DateTime LogDateTime { get; set; }
}
