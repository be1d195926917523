/*
 * The highscore service stand-in for the tests that need it: Start runs its program (built by this
 * test project) on a free port of this machine, waits until it answers and points the game's
 * requests at it; Stop ends it and leaves the game offline again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;

public static class HighscoreService
{
    private static Process server;
    private static int port;

    public static int Start()
    {
        // tests/bin/<Configuration>/net10.0/ -> stubs/HighscoreServer/bin/<Configuration>/net10.0/
        DirectoryInfo output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        string configuration = output.Parent.Name;
        string root = output.Parent.Parent.Parent.Parent.FullName;
        string dll = Path.Combine(root, "stubs", "HighscoreServer", "bin", configuration, output.Name, "HighscoreServer.dll");

        port = GameSession.FreePort();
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

        for (int i = 0; i < 200; i++)
        {
            try
            {
                Get("function=GetScores&userid=ready&episodeid=0&level=1");
                GameSession.UseHighscoreService(port);
                return port;
            }
            catch (HttpRequestException)
            {
                if (server.HasExited)
                    break;
                Thread.Sleep(100);
            }
        }
        Stop();
        throw new InvalidOperationException("the highscore stand-in did not answer: " + dll);
    }

    /// <summary>
    /// A request straight to the stand-in (not through the game), e.g. another player's score.
    /// </summary>
    public static string Get(string query)
    {
        HttpClientHandler direct = new HttpClientHandler();
        direct.UseProxy = false;
        using (HttpClient client = new HttpClient(direct))
        {
            return client.GetStringAsync("http://127.0.0.1:" + port + "/bob/data.php?" + query).GetAwaiter().GetResult();
        }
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
}
