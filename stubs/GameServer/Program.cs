// Stand-in for the game's server: `dotnet run --project stubs/GameServer [--urls URL] [--min-version V]` starts it and waits.
string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL"), minVersion = null;
for (int i = 0; i < args.Length; i++)
{
    string arg = args[i], value = arg.Contains('=') ? arg[(arg.IndexOf('=') + 1)..] : i + 1 < args.Length ? args[i + 1] : null;
    bool inline = arg.Contains('=');
    if (arg.StartsWith("--urls")) { url = value; if (!inline) i++; }
    else if (arg.StartsWith("--min-version")) { minVersion = value; if (!inline) i++; }
}
if (string.IsNullOrWhiteSpace(url)) url = "http://127.0.0.1:5080";

var app = GameServer.ServerHost.Start(url, minVersion);
Console.WriteLine($"Game server stand-in on {string.Join(", ", app.Urls)} (WebSocket /ws, POST /push)" +
                  (minVersion != null ? $", minimum client version {minVersion}" : ""));
app.WaitForShutdown();
