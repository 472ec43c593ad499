// Stand-in for the game's server: ASP.NET Core on 127.0.0.1.
var app = WebApplication.CreateBuilder(args).Build();
app.Run();
