// The start: boots the game, holds the scene table, runs the player loop and reads typed commands.
Console.WriteLine("host: not yet joined");
