// A stand-in for the game server, which is not part of this project and cannot be had. It exists
// so the client's own network code can run here: it answers the flight-service protocol on
// 127.0.0.1 from the accounts and galaxies in data.json and from what players do while it runs.
// Nothing is saved. Usage: PriroLin.StubServer <port> [data file]

using PriroLin.StubServer;

if (args.Length < 1 || !int.TryParse(args[0], out var port))
{
    Console.Error.WriteLine("Usage: PriroLin.StubServer <port> [data file]");
    return 2;
}

var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
using var server = new GameServer(dataFile, TimeSpan.FromSeconds(30));
server.Log += Console.WriteLine;
server.Start(port);
Console.WriteLine($"Stand-in game server on ws://127.0.0.1:{port}/ (data: {dataFile}); Ctrl+C stops it.");

var stopped = new TaskCompletionSource();
Console.CancelKeyPress += (_, e) =>
{
    e.Cancel = true;
    stopped.TrySetResult();
};
await stopped.Task;
return 0;
