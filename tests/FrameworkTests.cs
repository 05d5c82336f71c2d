/*
 * Exercises the framework's managers through their public calls on a started lobby. Lua scripts
 * and asset bundles are written as zip archives under Utils.DataPath and loaded through LuaMgr and
 * ResourceMgr. A real loopback TCP server exchanges framed messages with TCPSocketClient. The
 * dialog and pool helpers are driven by clicks and calls. Results arrive through callbacks,
 * DelegateMgr events and Engine frames, so each step that waits runs frames before it checks.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FrameWork;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using UnityEngine;
using UnityStandIn;
using XLua;
using Xunit;

/// <summary>The framework's public calls, each as a caller uses it.</summary>
public class FrameworkTests
{
    /// <summary>Writes a bundle: a zip archive whose entries are the assets.</summary>
    static void Bundle(string path, params (string name, string text)[] assets)
    {
        // The fresh save folder may lack the bundle's folder, so it is made first.
        // ZipArchiveMode.Create fails on an existing file, so each path is written once per test.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            foreach (var (name, text) in assets)
            {
                // Each asset becomes one entry named by its full asset path. Disposing the writer
                // closes that entry before the next is created, since a zip being created allows
                // one open entry at a time.
                using (var writer = new StreamWriter(zip.CreateEntry(name).Open())) writer.Write(text);
            }
        }
    }

    [Fact]
    public void LoadLuaFileRunsMainAndOpensTheUI()
    {
        GameRun.Lobby();
        Bundle(Utils.DataPath + "/lua/scripts.asset",
            ("Assets/TempLua/Main.lua.bytes", "function Main(arg) Started = arg end"),
            ("Assets/TempLua/Base/Mgr/UIMgr.lua.bytes",
             "UIMgr = { opened = false }\nfunction UIMgr.OpenUI(self) self.opened = true end"));

        // The entries are named Assets/TempLua/<module>.lua.bytes, and GetLuaTable takes the
        // module part, so "Base/Mgr/UIMgr" finds the table that entry defines. Its opened flag
        // shows that OpenUI was called on it.
        LuaMgr.Instance.LoadLuaFile();

        LuaTable ui = LuaMgr.Instance.GetLuaTable("Base/Mgr/UIMgr");
        Assert.True(ui.Get<bool>("opened"));
    }

    [Fact]
    public void ABundlesAssetLoadsWithItsDependencies()
    {
        GameRun.Lobby();
        string data = Utils.DataPath;
        // The manifest text lists each bundle with the bundles it needs: ui.asset and hud.asset
        // both depend on common.asset.
        Bundle(data + "/StreamingAssets", ("AssetBundleManifest", "ui.asset: common.asset\nhud.asset: common.asset"));
        Bundle(data + "/AndroidRes/AndroidRes", ("AssetBundleManifest", ""));
        Bundle(data + "/AndroidRes/Arena.unity", ("Arena.unity", "scene"));
        // files.txt holds name|number lines; only ui.asset and common.asset are listed here.
        File.WriteAllText(data + "/files.txt", "ui.asset|0\ncommon.asset|0");
        Bundle(data + "/ui.asset", ("Assets/UI/Panel.prefab", "panel"), ("Assets/UI/Notice.txt", "hello"));
        Bundle(data + "/common.asset", ("Assets/Common/Font.txt", "font"));
        Bundle(data + "/hud.asset", ("Assets/HUD/Bar.prefab", "bar"));

        ResourceMgr.Instance.Initialize();
        TextAsset notice = null;
        GameObject panel = null;
        // The first load runs over frames. After four, the Notice text from ui.asset, loaded with
        // its common dependency, has been delivered.
        ResourceMgr.Instance.LoadPrefab<TextAsset>("UI/Notice", t => notice = t);
        Engine.RunFrames(4);
        // Panel is asked for once ui.asset is loaded, and its callback has run by the next
        // assertion without another frame.
        ResourceMgr.Instance.LoadPrefab("UI/Panel", g => panel = g);

        Assert.Equal("hello", notice.text);
        Assert.Equal("Panel", panel.name);

        // A second bundle shares the dependency already loaded; two requests in one frame share one load.
        GameObject bar = null, again = null;
        // Both requests for HUD/Bar come in the same frame. They share one load and receive the
        // same GameObject after three frames.
        ResourceMgr.Instance.LoadPrefab("HUD/Bar", g => bar = g);
        ResourceMgr.Instance.LoadPrefab("HUD/Bar", g => again = g);
        Engine.RunFrames(3);
        Assert.Equal("Bar", bar.name);
        Assert.Same(bar, again);
        // HasUpdateScene answers true for Arena the first time and false after that, so the scene
        // is reported once.
        Assert.True(ResourceMgr.Instance.HasUpdateScene("Arena"));
        Assert.False(ResourceMgr.Instance.HasUpdateScene("Arena"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Runs frames until the condition holds, the socket's thread working meanwhile.</summary>
    static void RunUntil(Func<bool> done)
    {
        // Caps the wait at 300 rounds of a 10 ms sleep plus one frame, about three seconds. A
        // timeout does not fail here; the assertion that follows does.
        for (int i = 0; i < 300 && !done(); i++)
        {
            Thread.Sleep(10);
            Engine.RunFrames(1);
        }
    }

    [Fact]
    public void TheSocketReportsItsConnectionFramesMessagesBothWaysAndReportsARefusal()
    {
        GameRun.Lobby();
        Assert.NotNull(NetMgr.Instance);
        var received = new System.Collections.Generic.List<(int command, byte[] data)>();
        Singleton<DelegateMgr>.Instance.receiveNetMessage += (command, data) => received.Add((command, data));
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var client = new TCPSocketClient();
        client.ConnectServer("127.0.0.1", port);
        using (TcpClient server = listener.AcceptTcpClient())
        {
            // The connection reaches receiveNetMessage as Protocal.Connect only once frames run.
            RunUntil(() => received.Count > 0);
            Assert.Equal(Protocal.Connect, received[0].command);
            client.SendMessage(7, new StringValue { Value = "hi" });

            NetworkStream stream = server.GetStream();
            stream.ReadTimeout = 5000;
            var reader = new BinaryReader(stream);
            // A frame is a ushort length, a short command and an int payload length, little-endian
            // as BinaryReader reads them, then the protobuf payload. The length counts the
            // command, the payload length and the payload but not itself, so "hi" (4 protobuf
            // bytes) gives 2 + 4 + 4 = 10.
            ushort length = reader.ReadUInt16();
            Assert.Equal(7, reader.ReadInt16());
            int payloadLength = reader.ReadInt32();
            Assert.Equal(length, 2 + 4 + payloadLength);
            Assert.Equal("hi", StringValue.Parser.ParseFrom(reader.ReadBytes(payloadLength)).Value);

            byte[] payload = new StringValue { Value = "back" }.ToByteArray();
            var writer = new BinaryWriter(stream);
            // The reply uses the same layout with command 9, checking the client's reading side
            // against it.
            writer.Write((ushort)(2 + 4 + payload.Length));
            writer.Write((short)9);
            writer.Write(payload.Length);
            writer.Write(payload);
            writer.Flush();
            RunUntil(() => received.Count > 1);
            Assert.Equal(9, received[1].command);
            Assert.Equal("back", StringValue.Parser.ParseFrom(received[1].data).Value);
        }
        // Leaving the using block closes the server's end, which the client reports as
        // Protocal.Disconnect.
        RunUntil(() => received.Count > 2);
        Assert.Equal(Protocal.Disconnect, received[2].command);
        listener.Stop();

        received.Clear();
        // With the listener stopped, the connection is refused, and Protocal.Exception is the only
        // event, with no Connect before it.
        new TCPSocketClient().ConnectServer("127.0.0.1", port);
        RunUntil(() => received.Count > 0);
        Assert.Equal(new[] { Protocal.Exception }, received.ConvertAll(r => r.command));
    }

    [Fact]
    public void TheDialogsConfirmRunsItsCallbackAndCloseClosesIt()
    {
        GameRun.Lobby();
        GameObject dialog = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Dialog/TipsUI"), Singleton<UIMgr>.Instance.NormalUI);
        int confirmed = 0;
        dialog.GetComponent<TipsUI>().SetData("Quit the match?", () => confirmed++);
        // The text given to SetData shows only after a frame has run.
        Engine.RunFrames(1);
        Assert.Equal("Quit the match?", dialog.transform.Find("contentText").GetComponent<UnityEngine.UI.Text>().text);

        // Clicking the button's Text child counts as a click on the confirm button. The callback
        // runs once and the dialog stays open; only Close hides it.
        Engine.Click(dialog.transform.Find("Button/Text").gameObject);
        Assert.Equal(1, confirmed);
        Assert.True(dialog.activeSelf);

        Engine.Click(dialog.transform.Find("Close").gameObject);
        Assert.False(dialog.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PoolManagerReusesAnInactiveInstanceOfThePath()
    {
        GameRun.Lobby();
        GameObject first = PoolManager.GetGameObject("Prefabs/Effect/Spark");
        // MyDestory only deactivates the instance. The next request for the same path hands it
        // back, and a further request makes a new one, as the pooled instance is active again.
        PoolManager.MyDestory(first);
        Assert.False(first.activeSelf);
        Assert.Same(first, PoolManager.GetGameObject("Prefabs/Effect/Spark"));
        Assert.NotSame(first, PoolManager.GetGameObject("Prefabs/Effect/Spark"));
    }
}
