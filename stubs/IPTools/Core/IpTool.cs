// Stand-in for IPTools.China, which the package registry here does not serve; written from its caller in src/.
using System.Buffers.Binary;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace IPTools.Core;

/// <summary>
/// Looks IPv4 addresses up in the range table ip-ranges.csv that ships with this assembly.
/// </summary>
public static class IpTool
{
    private static readonly Lazy<List<(uint Start, uint End, IpInfo Info)>> Ranges = new(Load);

    /// <summary>
    /// The location of the address; a null, malformed or unlisted address throws.
    /// </summary>
    public static IpInfo Search(string ip)
    {
        var value = ToNumber(IPAddress.Parse(ip));
        return Ranges.Value.First(range => range.Start <= value && value <= range.End).Info;
    }

    private static uint ToNumber(IPAddress address)
    {
        if (address.AddressFamily != AddressFamily.InterNetwork) throw new FormatException($"{address} is not an IPv4 address");
        return BinaryPrimitives.ReadUInt32BigEndian(address.GetAddressBytes());
    }

    private static List<(uint Start, uint End, IpInfo Info)> Load()
    {
        using var reader = new StreamReader(typeof(IpTool).Assembly.GetManifestResourceStream("ip-ranges.csv"));
        return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Skip(1)
            .Select(line => line.Split(','))
            .Select(f => (ToNumber(IPAddress.Parse(f[0])), ToNumber(IPAddress.Parse(f[1])), new IpInfo
            {
                Country = f[2],
                Province = f[3],
                City = f[4],
                NetworkOperator = f[5],
                Longitude = double.Parse(f[6], CultureInfo.InvariantCulture),
                Latitude = double.Parse(f[7], CultureInfo.InvariantCulture),
            }))
            .ToList();
    }
}
