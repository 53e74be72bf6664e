// Online play (L2..L6, L8): the launcher's game against the lobby stand-in run in this process on a free
// port, with a plain TCP listener standing for each other game that is joined.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>
/// Shares the "Engine" collection with the other engine test classes, so these tests never run
/// alongside them.
/// </summary>
[Collection("Engine")]
public class LobbyTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so Jeu has already pointed the proxy at
    /// its recorder and saved the earlier proxy; the constructor then points it at the lobby
    /// instead.
    /// </summary>
    readonly Jeu m_jeu = new Jeu();
    readonly LobbyServer m_lobby;
    readonly List<TcpListener> m_jeux = new List<TcpListener>();

    public LobbyTests()
    {
        // Every web request, the game's and the tests' alike, goes through the proxy, so the lobby
        // on this port receives it whatever host the URL names.
        int iPort = PortLibre();
        m_lobby = new LobbyServer(iPort);
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + iPort + "/");
    }

    public void Dispose()
    {
        // Jeu is disposed last, so its restore puts back the proxy it saved before the lobby proxy
        // was set.
        m_lobby.Dispose();
        foreach (TcpListener l in m_jeux) l.Stop();
        m_jeu.Dispose();
    }

    /// <summary>
    /// Binding to port 0 lets the system pick an unused port, which is read and released; it is
    /// free at that moment but is not reserved.
    /// </summary>
    static int PortLibre()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int iPort = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return iPort;
    }

    /// <summary>Lists another game in the lobby (on a free port when 0); it answers when it listens.</summary>
    int AutreJeu(string szIp, int iPort, string szPseudo, bool bEcoute = true)
    {
        // A port of 0 means any free port, and the port used is returned so the test can match log
        // lines against it.
        if (iPort == 0) iPort = PortLibre();
        // With bEcoute false the game is listed but nothing listens, which stands for a dead or
        // departed game.
        if (bEcoute)
        {
            var l = new TcpListener(IPAddress.Parse(szIp), iPort);
            l.Start();
            m_jeux.Add(l);
        }
        Web("sendinfo.php", "port=" + iPort + "&ip=" + szIp + "&pseudo=" + szPseudo);
        return iPort;
    }

    /// <summary>
    /// With fields it posts them as the body through UploadString, and without fields it fetches
    /// the page; either way it returns the response text.
    /// </summary>
    static string Web(string szPage, string szChamps = null)
    {
        using (var wc = new WebClient { Proxy = WebRequest.DefaultWebProxy })
        {
            string szUrl = "http://www.gameserver.example/karneage/" + szPage;
            return szChamps == null ? wc.DownloadString(szUrl) : wc.UploadString(szUrl, szChamps);
        }
    }

    /// <summary>
    /// Searches a copy of the lobby journal by prefix, so trailing fields such as a timestamp need
    /// not match.
    /// </summary>
    bool Log(string szDebut) { return m_lobby.Journal.ToArray().Any(l => l.StartsWith(szDebut)); }
    /// <summary>
    /// Matches any drawn GUI line containing the text, so box messages can be checked without their
    /// exact layout.
    /// </summary>
    static bool Montre(string szTexte) { return GUI.ShownLines.Any(l => l.Contains(szTexte)); }
    static string Pseudo { get { return NetworkManagerCustom.sPseudo; } }

    static void Gui(string szTexte)
    {
        // The label is the assertion message, so a failure names the missing button; two frames
        // let the click's result appear.
        Assert.True(GUI.ClickButton(szTexte), szTexte);
        EngineHost.RunFrames(2);
    }

    static void Ouvrir()
    {
        Assert.True(UIHost.ClickButton("ButtonSettingJoin"));
        EngineHost.RunFrames(2);
    }

    /// <summary>Clicks the custom panel's image button by its art's name ("[Button] #2 Creer").</summary>
    static void Panneau(string szNom)
    {
        // For the line "[Button] #2 Creer", Split(' ')[1] gives "#2", Substring(1) gives "2", and
        // button index 2 is clicked.
        string szLigne = GUI.ShownLines.First(l => l.StartsWith("[Button] #") && l.EndsWith(" " + szNom));
        Assert.True(GUI.ClickButton(int.Parse(szLigne.Split(' ')[1].Substring(1))));
        EngineHost.RunFrames(2);
    }

    static void Creer()
    {
        Ouvrir();
        Panneau("Creer");
        // The extra frames let the game register with the lobby and load the level before the test
        // checks them.
        EngineHost.RunFrames(3);
    }

    [Fact]
    public void L2_TheCreateButtonRegistersTheGameHostsOn7787AndLogs()
    {
        // Une partie solo qui échoue (port 7797 pris) ne rend pas la suivante solo
        var pPris = new TcpListener(IPAddress.Any, 7797);
        // Holding 7797 on all addresses makes the solo host fail; finally frees the port even if
        // the click throws.
        pPris.Start();
        try { Assert.True(UIHost.ClickButton("ButtonStartHost")); EngineHost.RunFrames(2); }
        finally { pPris.Stop(); }
        // Ok dismisses the failure box; creating a game afterwards must then host on 7787 rather
        // than the solo port.
        Gui("Ok");
        Creer();

        Assert.True(NetworkServer.active);
        Assert.Equal(7787, NetworkServer.listenPort);
        Assert.Equal(2, Application.loadedLevel);
        // Each journal line names the page and then its fields, so the prefix checks both the page
        // hit and the values sent.
        Assert.True(Log("sendinfo.php port=7787 ip=127.0.0.1 pseudo=" + Pseudo));
        Assert.True(Log("logco.php ip=127.0.0.1 pseudo=" + Pseudo + " datetime="));
    }

    [Fact]
    public void L2_ATakenPortOrTheWebServerDownShowTheirBox()
    {
        AutreJeu("127.0.0.5", 7000, "autre", false);
        // Holding 7787 makes creating fail, so the error box shows and the game stays on the menu
        // level.
        var pPris = new TcpListener(IPAddress.Any, 7787);
        pPris.Start();
        try { Creer(); }
        finally { pPris.Stop(); }
        Assert.True(Montre("La partie ne peut être créée"));
        Gui("Ok");
        Assert.False(Montre("La partie ne peut être créée"));
        Assert.Equal(1, Application.loadedLevel);

        // A free port where nothing listens stands for a web server that is down: the level still
        // loads, but the connection box appears.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + PortLibre() + "/");
        Creer();
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Montre("Problème de connexion"));
        // The Menu button leaves the level and stops hosting, even though the web server stayed
        // down.
        Gui("Menu");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(NetworkServer.active);
        // La note puis le merci : le log de fin échoue aussi
        Gui("Ok");
        Gui("Ok");
        Assert.True(Montre("Problème de connexion"));
        // The last Ok dismisses the final connection box, after which nothing is drawn.
        Gui("Ok");
        Assert.Empty(GUI.ShownLines);
    }

    [Fact]
    public void L3_ThePanelListsTheOpenGamesRefreshesAndCloses()
    {
        AutreJeu("127.0.0.1", 7001, "alice", false);
        AutreJeu("127.0.0.2", 7002, "bob", false);
        Ouvrir();
        // The grid lists the quick-play entry first, then each listed game as its pseudo and IP,
        // in the order they were listed.
        Assert.Equal(new[] { "[SelectionGrid] Partie rapide *", "[SelectionGrid] alice 127.0.0.1", "[SelectionGrid] bob 127.0.0.2" },
            GUI.ShownLines.Where(l => l.StartsWith("[SelectionGrid]")));

        AutreJeu("127.0.0.3", 7003, "carol", false);
        // A game listed after the panel opened appears only once the refresh button is clicked.
        Panneau("Actualiser");
        Assert.Contains("[SelectionGrid] carol 127.0.0.3", GUI.ShownLines);
        Panneau("Fermer");
        Assert.Empty(GUI.ShownLines);
    }

    [Fact]
    public void L4_QuickJoinDropsAGameSilentFor3sAndJoinsTheNext()
    {
        // The silent game is listed first with no listener, so quick join tries it first and must
        // give it up.
        int iMort = AutreJeu("127.0.0.1", 0, "mort", false);
        int iVivant = AutreJeu("127.0.0.1", 0, "vivant");
        Ouvrir();
        Panneau("Rejoindre");
        // After 170 frames the silent game is not yet dropped and the wait reads 0; 20 more frames
        // and its removal is logged.
        EngineHost.RunFrames(170);
        Assert.False(Log("deleteTable.php"));
        Assert.True(Montre("Patientez 0"));

        EngineHost.RunFrames(20);
        Assert.True(Log("deleteTable.php port=" + iMort + " ip=127.0.0.1"));
        EngineHost.RunFrames(5);
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(Player_Network_Setup.PlayerLocal);
        // Joined as a client, so this process does not host.
        Assert.False(NetworkServer.active);
        Assert.True(Log("AddPlayerTab.php port=" + iVivant + " ip=127.0.0.1 pseudo=" + Pseudo));
        Assert.True(Log("logjoinco.php ip=127.0.0.1 pseudo=" + Pseudo));
    }

    [Fact]
    public void L4_NoGameAnAddressNotListedAndAChosenEntry()
    {
        AutreJeu("127.0.0.1", 7001, "parti", false);
        // Le serveur web tombé quand on rejoint : la boîte de connexion
        Ouvrir();
        // The lobby proxy is kept so it can be restored after the down-server case.
        IWebProxy pLobby = WebRequest.DefaultWebProxy;
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + PortLibre() + "/");
        Panneau("Rejoindre");
        Assert.True(Montre("Problème de connexion"));
        Gui("Ok");
        WebRequest.DefaultWebProxy = pLobby;

        Ouvrir();
        // Removing the only listed game leaves the lobby empty, so the join reports that no game
        // was found.
        Web("deleteTable.php", "port=7001&ip=127.0.0.1");
        Panneau("Rejoindre");
        Assert.True(Montre("Pas de partie trouvée"));
        Gui("Ok");
        Assert.Empty(GUI.ShownLines);

        // Au-delà de quatre parties, le panneau montre le champ d'adresse
        for (int i = 1; i <= 5; i++) AutreJeu("127.0.0." + i, 7787, "p" + i, i == 2);
        // Only the second of the five listens, and the typed address is not in the listing, so the
        // join reports that address as unavailable.
        Ouvrir();
        Assert.True(GUI.TypeText(0, "10.1.2.3"));
        EngineHost.RunFrames(1);
        Panneau("Rejoindre");
        Assert.True(Montre("L'IP n'est pas disponible"));
        Gui("Ok");
        Assert.Empty(GUI.ShownLines);

        Ouvrir();
        // Picks the listening game by its grid label, so the join that follows connects to it.
        Gui("p2 127.0.0.2");
        Panneau("Rejoindre");
        EngineHost.RunFrames(3);
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Log("AddPlayerTab.php port=7787 ip=127.0.0.2"));
    }

    [Fact]
    public void L5_TheDisconnectButtonLeavesAsHostOrAsClient()
    {
        Creer();
        // Leaving as host removes the game from the listing and returns to the menu level.
        Assert.True(UIHost.ClickButton("ButtonDisconnect"));
        EngineHost.RunFrames(3);
        Assert.True(Log("deleteTable.php port=7787 ip=127.0.0.1"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(NetworkServer.active);

        // The two Oks dismiss the rating box and then the thanks box that the disconnect shows.
        Gui("Ok");
        Gui("Ok");
        int iPort = AutreJeu("127.0.0.1", 0, "hote");
        Ouvrir();
        Panneau("Rejoindre");
        EngineHost.RunFrames(3);
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(UIHost.ClickButton("ButtonDisconnect"));
        EngineHost.RunFrames(3);
        // Leaving as a client logs a player removal for the host's entry rather than removing the
        // game.
        Assert.True(Log("DelPlayerTable.php port=" + iPort + " ip=127.0.0.1"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void L6_TheRatingSendsTheLevelTimeTheNoteAndTheComment()
    {
        // Frames spent on the menu before creating must not count: the expected game time of 0:0:2
        // covers only the level.
        EngineHost.RunFrames(120);
        Creer();
        EngineHost.RunFrames(148);
        UIHost.ClickButton("ButtonDisconnect");
        EngineHost.RunFrames(60);
        // The rating starts at 5 out of 6.
        Assert.Contains("[Label] 5/6", GUI.ShownLines);

        Input.mousePosition = new Vector3(482f, 434f, 0f);     // sur "-"
        for (int i = 0; i < 3; i++) Gui("-");
        Assert.Contains("[Label] 3/6", GUI.ShownLines);
        // Reads the private instance field sNeg by reflection; the label shown at 3/6 must be one
        // of its texts.
        var szNeg = (string[])typeof(NetworkManagerCustom).GetField("sNeg", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(UnityEngine.Object.FindObjectOfType<NetworkManagerCustom>());
        Assert.Contains(GUI.ShownLines.Last().Substring("[Label] ".Length), szNeg);
        // Four presses from 3 would reach 7, but the rating shows 6/6, so it stops at the maximum.
        for (int i = 0; i < 4; i++) Gui("+");
        Assert.Contains("[Label] 6/6", GUI.ShownLines);
        Assert.True(GUI.TypeText(0, "Bravo"));
        Gui("Ok");
        Assert.True(Montre("Merci à vous d'avoir joué"));
        // The session log is sent only when the thanks box is closed, not when the rating is
        // confirmed.
        Assert.False(Log("logdeco.php"));
        Gui("Ok");
        Assert.True(Log("logdeco.php ip=127.0.0.1 pseudo=" + Pseudo));
        Assert.Contains(m_lobby.Journal, l => l.StartsWith("logdeco.php") && l.EndsWith(" gametime=0:0:2 note=6 commentaire=Bravo"));
    }

    [Fact]
    public void L8_QuittingAnOnlineGameRemovesItAndLogsTheSession()
    {
        Creer();
        Application.Quit();
        Assert.True(Log("deleteTable.php port=7787 ip=127.0.0.1"));
        Assert.True(Log("logdeco.php ip=127.0.0.1 pseudo=" + Pseudo));
        // After quitting, the listing page reports that no game is available, so the hosted entry
        // is gone.
        Assert.Equal("Parties:Pas de partie disponible", Web("reciveinfo.php"));
    }
}
