/*
 * Each test starts as a new play session starts in Unity: the engine empty, the game's static
 * fields back at their initial values and PlayerPrefs in a fresh temporary folder; the game's web
 * requests go to this machine alone. Launch builds
 * scene 0 with the example's scene builder, as the host program does; Relaunch is the next launch
 * on the same saved data.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameSession : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    static GameSession()
    {
        // The game's highscore host is reached through this machine only: by default a port where
        // nothing listens, so the hall of fame is offline; HighscoreService points it at the stand-in.
        UseHighscoreService(FreePort());
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static void UseHighscoreService(int port)
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public GameSession()
    {
        Launch();
    }

    public void Launch()
    {
        Program.Launch(DataPath);
    }

    public void Relaunch()
    {
        Program.Quit();
        Launch();
    }

    public void Dispose()
    {
        if (Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
    }
}
