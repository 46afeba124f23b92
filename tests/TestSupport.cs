using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine stand-in is one static player, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A host started on LockerRoom; nothing listens at the default server address.</summary>
    public static Host Host(string server = "http://127.0.0.1:9/ajax/server.interface.php")
    {
        Host host = new Host(server);
        host.Start();
        return host;
    }

    public static void Do(this Host host, params string[] lines)
    {
        foreach (string line in lines) host.Run(line);
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>What the action printed.</summary>
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>Plays the current level from its instructions to its last shot with the same drag.</summary>
    public static void PlayLevel(this Host host, string drag)
    {
        host.Do("load Main", "wait 1.5", "click Start", "wait 0.5");
        for (int i = 0; i < 6; i++) host.Do(drag, "wait 7");
        host.Do("wait 3");
    }
}
