// The start (L1, P1, L7, L8, L9): the launcher's menu and level, clicked through the engine stand-in
// as a player clicks them through the console host.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[Collection("Engine")]
public class LauncherTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own Jeu: a reset engine,
    /// cleared static flags, a new recording listener and a fresh launcher setup.
    /// </summary>
    readonly Jeu m_jeu = new Jeu();

    /// <summary>
    /// Restores the web proxy that Jeu saved, closes its listener and resets the engine, so the
    /// next test starts clean.
    /// </summary>
    public void Dispose() { m_jeu.Dispose(); }

    [Fact]
    public void L1_SoloHostsOnItsPortWithoutWebCallAndTheLevelFollowsThePlayer()
    {
        m_jeu.JouerSeul();
        // The extra frames let the level load, the player spawn and the camera settle before
        // anything is checked.
        EngineHost.RunFrames(120);

        Assert.True(NetworkServer.active);
        Assert.Equal(7797, NetworkServer.listenPort);
        Assert.Equal(2, Application.loadedLevel);
        GameObject joueur = Player_Network_Setup.PlayerLocal;
        Assert.NotNull(joueur);
        CameraPattern camera = Camera.main.GetComponent<CameraPattern>();
        // The camera follows when it sits at the player's position plus its own Offset, within a
        // tenth of a unit.
        Assert.True(Vector3.Distance(camera.transform.position, joueur.transform.position + camera.Offset) < 0.1f);
        Assert.Equal("100 / 100", UnityEngine.Object.FindObjectOfType<hudvie>().m_pTexteVie.text);
        // Requests reach Jeu's listener on its own thread, so the pause gives any web call made
        // during the frames time to be recorded before the queue must be empty.
        Thread.Sleep(300);
        Assert.Empty(m_jeu.Requetes);
    }

    [Fact]
    public void P1_TheLocalPlayerIsNamedAfterItsNetIdAndKnowsItHosts()
    {
        m_jeu.JouerSeul();

        GameObject joueur = Player_Network_Setup.PlayerLocal;
        Assert.Same(joueur, GameObject.FindGameObjectsWithTag("Player").Single());
        // The name is "Player" followed by the netId, and a lookup by that name returns this same
        // object.
        Assert.Equal("Player" + joueur.GetComponent<NetworkIdentity>().netId, joueur.name);
        Assert.Same(joueur, GameObject.Find(joueur.name));
        Assert.True(NetworkInfo.bIsServer);
        Assert.Same(joueur.transform, Camera.main.GetComponent<CameraPattern>().Target);
    }

    /// <summary>
    /// Clicks an immediate-mode button by its label, failing if none was drawn, then runs one frame
    /// so the click takes effect.
    /// </summary>
    static void Cliquer(string bouton)
    {
        Assert.True(GUI.ClickButton(bouton));
        EngineHost.RunFrames(1);
    }

    [Fact]
    public void L7_TheOptionsWindowChoosesTheMouseScheme()
    {
        UIHost.ClickButton("ButtonSettings");
        EngineHost.RunFrames(1);
        Assert.True(MenuOptionScript.isPause);
        Assert.Contains("[Box] Options", GUI.ShownLines);

        // Each choice is a separate button in the options window; the first pair sets both flags
        // and the second pair clears them.
        Cliquer("Un bouton");
        Cliquer("Boutons inversés");
        Assert.True(MovePlayerScript.OneButton);
        Assert.True(MovePlayerScript.ButtonInversed);
        Cliquer("Deux boutons");
        Cliquer("Boutons normaux");
        Assert.False(MovePlayerScript.OneButton);
        Assert.False(MovePlayerScript.ButtonInversed);

        Cliquer("Fermer");
        Assert.False(MenuOptionScript.isPause);
        // Two clicks before any frame runs cancel each other, so the window stays closed and the
        // game stays unpaused.
        UIHost.ClickButton("ButtonSettings");
        UIHost.ClickButton("ButtonSettings");
        EngineHost.RunFrames(1);
        Assert.False(MenuOptionScript.isPause);
        Assert.Empty(GUI.ShownLines);
    }

    [Fact]
    public void L8_TheQuitButtonEndsTheProgram()
    {
        // Quitting needs no frame: the request is recorded as soon as the button is clicked.
        Assert.True(UIHost.ClickButton("ButtonQuit"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void L8_QuittingFromTheLevelLeavesTheGame()
    {
        m_jeu.JouerSeul();
        Application.Quit();

        Assert.True(EngineHost.QuitRequested);
        Assert.False(NetworkServer.active);
        // The removal request arrives asynchronously, so this polls up to 50 times, 100 ms apart,
        // about 5 s in all, before the final assertion.
        for (int i = 0; i < 50 && !m_jeu.Requetes.Contains("/karneage/deleteTable.php"); i++) Thread.Sleep(100);
        Assert.Contains("/karneage/deleteTable.php", m_jeu.Requetes);
    }

    [Fact]
    public void L9_TheSchoolButtonOpensItsAddress()
    {
        TextWriter console = Console.Out;
        var sortie = new StringWriter();
        Console.SetOut(sortie);
        try { UIHost.ClickButton("ButtonCreajeux"); }
        finally { Console.SetOut(console); }
        Assert.Equal("[OpenURL] http://www.gameschool.example?cjtag=karneage16", sortie.ToString().Trim());
    }
}
