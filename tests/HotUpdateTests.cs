/*
 * Drives the start-up hot update against an HttpListener on the loopback address that serves files
 * from a temporary folder. The game's streaming-assets path points at a second temporary folder
 * that holds the packaged files. The constructor finds a free port and starts the server on a
 * background thread. Start writes both file sets with their MD5 manifests, boots the game, and
 * waits for the description and the update tip; each test then clicks confirm and checks the
 * result. Serve answers 404 for any path missing from the served folder, and the missing-file test
 * relies on that.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FrameWork;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>The hot update against a small HTTP server on 127.0.0.1 that serves the test's own files.</summary>
public class HotUpdateTests : IDisposable
{
    /// <summary>
    /// Every panel lookup uses this prefix and appends child names to it, so it keeps its trailing
    /// slash.
    /// </summary>
    const string Panel = "StartUp/StartUpPanel/";
    readonly HttpListener server = new HttpListener();
    /// <summary>
    /// Each instance gets its own GUID-named folders, so two instances write their served and
    /// packaged files to different places.
    /// </summary>
    readonly string served = Path.Combine(Path.GetTempPath(), "carbattle-served-" + Guid.NewGuid().ToString("N"));
    readonly string packaged = Path.Combine(Path.GetTempPath(), "carbattle-packaged-" + Guid.NewGuid().ToString("N"));
    readonly string url;

    public HotUpdateTests()
    {
        // Binding a TcpListener to port 0 lets the operating system pick a free port. It is
        // stopped right away so that HttpListener can claim the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port;
        server.Prefixes.Add(url + "/");
        server.Start();
        // Serve blocks in GetContext, so it runs on a background thread, which does not keep the
        // process alive.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (server.IsListening)
        {
            HttpListenerContext context;
            // Close in Dispose makes GetContext throw, and that ends the loop.
            try { context = server.GetContext(); } catch (Exception) { return; }
            // The request path, minus its leading slash, maps onto the served folder; for example,
            // /lua/main.lua reads served/lua/main.lua.
            string file = Path.Combine(served, context.Request.Url.AbsolutePath.TrimStart('/'));
            if (File.Exists(file))
            {
                byte[] bytes = File.ReadAllBytes(file);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            // Closing the response sends it; a 404 goes out with an empty body.
            context.Response.Close();
        }
    }

    public void Dispose() => server.Close();

    static void Write(string folder, string name, string text)
    {
        // Names may contain subfolders such as lua/, so the directory is created first.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, name)));
        File.WriteAllText(Path.Combine(folder, name), text);
    }

    static string Md5(string folder, string name) => Utils.md5file(Path.Combine(folder, name));

    static void RunUntil(Func<bool> done)
    {
        // Polls for at most 400 frames with a 5 ms sleep each. On timeout it returns quietly and
        // leaves the following assertions to fail.
        for (int i = 0; i < 400 && !done(); i++)
        {
            Engine.RunFrames(1);
            Thread.Sleep(5);
        }
    }

    /// <summary>The package holds lua/main.lua and lua/util.lua; the server has a newer main.lua.</summary>
    void Start(bool serveChangedFile)
    {
        Write(packaged, "lua/main.lua", "print('old')");
        Write(packaged, "lua/util.lua", "return {}");
        // The packaged manifest lists each file as path|md5 on its own line, hashing the files
        // just written.
        Write(packaged, "files.txt", "lua/main.lua|" + Md5(packaged, "lua/main.lua") + "\nlua/util.lua|" + Md5(packaged, "lua/util.lua"));
        Write(served, "lua/util.lua", "return {}");
        // The new main.lua is always written under a .new name, so the manifest can carry its hash
        // even when the real file is not served.
        Write(served, "lua/main.lua.new", "print('new')");
        if (serveChangedFile) File.Copy(Path.Combine(served, "lua/main.lua.new"), Path.Combine(served, "lua/main.lua"));
        // The served manifest announces the new main.lua hash. Without serveChangedFile the server
        // has no lua/main.lua, so fetching it answers 404.
        Write(served, "files.txt", "lua/main.lua|" + Md5(served, "lua/main.lua.new") + "\nlua/util.lua|" + Md5(served, "lua/util.lua"));
        Write(served, "desc.txt", "Version 2");

        // Before the game starts, the setup callback points the streaming-assets path at the
        // package and the web URL at this server.
        GameRun.Start(() =>
        {
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", packaged);
            AppConst.WebUrl = url;
        });
        RunUntil(() => Engine.FindPath(Panel + "desc").activeSelf);
        Assert.Equal("Version 2", GameRun.Text(Panel + "desc"));

        // Starts the comparison of local files with the served manifest, once the text from
        // desc.txt has been shown.
        UpdateMgr.Instance.CheckExtractResource();
        RunUntil(() => Engine.FindPath(Panel + "updateTip").activeSelf);
        // Runs one extra frame after the tip shows, before the tests inspect it.
        Engine.RunFrames(1);
    }

    [Fact]
    public void AChangedFileIsReportedDownloadedAndThenMatches()
    {
        Start(true);
        Assert.True(UpdateMgr.Instance.CanUpdate);
        Assert.True(Engine.FindPath(Panel + "updateInfo").activeSelf);
        // The local copy under the data path still holds the packaged text until confirm is
        // clicked.
        string local = Utils.DataPath + "lua/main.lua";
        Assert.Equal("print('old')", File.ReadAllText(local));

        Engine.Click(Engine.FindPath(Panel + "updateTip/confirm"));
        // Waits until the downloaded file replaces the packaged one.
        RunUntil(() => File.Exists(local) && File.ReadAllText(local) == "print('new')");

        Assert.Equal(Md5(served, "lua/main.lua"), Utils.md5file(local));
        Assert.False(Engine.FindPath(Panel + "updateTip").activeSelf);
        Assert.False(Engine.FindPath(Panel + "updateFail").activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AMissingFileRaisesTheFailure()
    {
        Start(false);
        Engine.Click(Engine.FindPath(Panel + "updateTip/confirm"));
        RunUntil(() => Engine.FindPath(Panel + "updateFail").activeSelf);

        Assert.True(Engine.FindPath(Panel + "updateFail").activeSelf);
        // The failure text carries the HTTP status that Serve returned.
        Assert.Contains("404", GameRun.Text(Panel + "updateFail/failText"));
    }
}
