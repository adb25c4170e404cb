// Stand-in that replaces the app's backend for local runs (the real backend cannot be had here).
// It serves the routes the app's Refit clients call, from data.json beside the binary (data.json
// is part of this stand-in too: JSON cannot carry this note itself), and answers SNTP on a
// loopback UDP port for the network-time client.
//
//   dotnet run --project stubs/Server                       -> http://127.0.0.1:5080, SNTP on 1123
//   dotnet run --project stubs/Server --urls http://127.0.0.1:5199 --ntpPort 1124 --dataPath my.json
using Quaranor.StubServer;

StubServer.Create(args: args).Run();
