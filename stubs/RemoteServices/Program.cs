// Stand-in for the back end's config, file and user modules, which this repo does not hold: it serves the routes
// that the clients in src/ call, on in-memory state seeded from seed.json.
RemoteServices.RemoteServicesApp.Build(args).Run();
