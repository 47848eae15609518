// Stand-in for IPTools.China, which the package registry here does not serve; written from its caller in src/.
namespace IPTools.Core;

/// <summary>
/// Where an IP address is; "0" marks an unknown part.
/// </summary>
public class IpInfo
{
    public string Country { get; set; }

    public string Province { get; set; }

    public string City { get; set; }

    public string NetworkOperator { get; set; }

    public double? Longitude { get; set; }

    public double? Latitude { get; set; }
}
