// Stand-in for the back end's config, file and user modules, which this repo does not hold: it serves the routes
// that the clients in src/ call, on in-memory state seeded from seed.json.
using Rendanix.Model;

namespace RemoteServices;

/// <summary>
/// The seeded state: the configs, and each user's organisation ids.
/// </summary>
public record Seed(List<Config> Configs, Dictionary<long, long[]> UserOrgIds);
