// Starts the launcher's game in the engine stand-in for a test, with the web host pointed at a local
// listener that records the paths it is asked for.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public sealed class Jeu : IDisposable
{
    readonly HttpListener m_listener = new HttpListener();
    readonly IWebProxy m_oldProxy = WebRequest.DefaultWebProxy;
    public readonly ConcurrentQueue<string> Requetes = new ConcurrentQueue<string>();

    public Jeu()
    {
        EngineHost.Reset();
        Player_Network_Setup.PlayerLocal = null;
        NetworkInfo.bIsServer = false;
        MenuOptionScript.isPause = false;
        MovePlayerScript.OneButton = MovePlayerScript.ButtonInversed = false;
        EnemyManager1.m_iRayTurn = EnemyManager1.m_iRayTiket = 0;

        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_listener.Prefixes.Add("http://*:" + port + "/");
        m_listener.Start();
        m_listener.BeginGetContext(Repondre, null);
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");

        Launcher.Setup();
        // The accessors loaded their database once, from an earlier Setup; they take this one.
        CreateSpellDatabase.SDatabase = null;
        CreateSpellDatabase.GetSpellDatabase();
        CreateEntityDatabase.EDatabase = null;
        CreateEntityDatabase.GetEntityDatabase();
        EngineHost.RunFrames(2);
    }

    void Repondre(IAsyncResult ar)
    {
        HttpListenerContext ctx;
        try { ctx = m_listener.EndGetContext(ar); } catch (Exception) { return; }
        m_listener.BeginGetContext(Repondre, null);
        Requetes.Enqueue(ctx.Request.Url.AbsolutePath);
        byte[] body = System.Text.Encoding.UTF8.GetBytes("ok");
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }

    /// <summary>Clicks the menu's solo button and runs until the level holds the local player.</summary>
    public void JouerSeul()
    {
        UIHost.ClickButton("ButtonStartHost");
        EngineHost.RunFrames(5);
    }

    public void Dispose()
    {
        WebRequest.DefaultWebProxy = m_oldProxy;
        m_listener.Close();
        EngineHost.Reset();
    }
}
