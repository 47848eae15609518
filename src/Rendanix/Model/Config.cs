/*
 * Holds one configuration entry with the same fields that UpdateConfigRequest carries.
 */
namespace Rendanix.Model;

/// <summary>
/// A configuration entry.
/// </summary>
public class Config
{
    public long Id { get; set; }

    public string Name { get; set; }

    public string Code { get; set; }

    public string Value { get; set; }

    public string GroupCode { get; set; }
}
