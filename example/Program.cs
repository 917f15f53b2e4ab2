// The start: the host runs the game's scenes and reads one command a line from standard input.
// The save folder is the first argument, else GAME_DATA, else save/ under the working folder.
using System;
using System.IO;

string dataPath = args.Length > 0 ? args[0]
    : Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Environment.CurrentDirectory, "save");
var host = new Host(Path.GetFullPath(dataPath));
host.Start();
Console.WriteLine("Scene_start loaded, saving in " + Path.GetFullPath(dataPath));
string line;
while ((line = Console.ReadLine()) != null)
{
    string answer = host.Run(line);
    if (answer != "")
    {
        Console.WriteLine(answer);
    }
}
