// The example host: starts the game as the Unity player would and reads commands, one a line.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string server = "http://127.0.0.1:8080/ajax/server.interface.php";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--server") server = args[i + 1];
        }
        Host host = new Host(server);
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            try { host.Run(line); }
            catch (Exception) { Console.WriteLine("bad command: " + line.Trim()); }
        }
        return 0;
    }
}
