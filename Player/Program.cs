// `dotnet run --project Player [DATA_FOLDER]`: starts the game at "Logo Screen" and reads one command a line
// from standard input until its end or Application.Quit. Saves and settings live in DATA_FOLDER.
using System;
using System.IO;

string dataPath = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "Data");
Host host = new Host(dataPath);
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
{
    string output = host.Run(line);
    if (output != "")
        Console.WriteLine(output.TrimEnd('\n'));
}
