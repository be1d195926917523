/*
 * The highscore service stand-in for the tests: the server the test project builds, started with
 * dotnet on a free port of 127.0.0.1, and the game's requests pointed at it; Stop ends it and points
 * them back at a port where nothing listens.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

public static class HighscoreService
{
    private static Process server;

    public static int Start()
    {
        int port = GameSession.FreePort();
        string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        string dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..",
            "stubs", "HighscoreServer", "bin", configuration, "net10.0", "HighscoreServer.dll"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(dll);
        start.ArgumentList.Add(port.ToString());
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        server = Process.Start(start);
        server.OutputDataReceived += delegate { };
        server.ErrorDataReceived += delegate { };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();

        for (int i = 0; i < 300 && !Answers(port); i++)
        {
            if (server.HasExited)
                throw new InvalidOperationException("the highscore server ended: " + dll);
            Thread.Sleep(50);
        }
        GameSession.UseHighscoreService(port);
        return port;
    }

    public static void Stop()
    {
        GameSession.UseHighscoreService(GameSession.FreePort());
        if (server != null && !server.HasExited)
        {
            server.Kill();
            server.WaitForExit();
        }
        server = null;
    }

    private static bool Answers(int port)
    {
        try
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect("127.0.0.1", port);
                return true;
            }
        }
        catch (SocketException)
        {
            return false;
        }
    }
}
