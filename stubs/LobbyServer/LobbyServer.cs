// Stand-in of the game's web server (the lobby): the eight PHP endpoints that NetworkManagerCustom calls,
// over plain HTTP. It keeps the open games (ip, port, pseudo, players) in memory and prints every request it
// gets with its form fields. Each reply is split on ':' by the game: the list is
// "Parties:ip:port:pseudo:ip:port:pseudo...", or "Parties:Pas de partie disponible" when there is none.
// The game reaches it through the proxy setting: http_proxy=http://127.0.0.1:PORT (default port 8080).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public sealed class LobbyServer : IDisposable
{
    sealed class Partie { public string szIp, szPort, szPseudo; public List<string> pJoueurs = new List<string>(); }

    readonly HttpListener m_pListener = new HttpListener();
    readonly List<Partie> m_pParties = new List<Partie>();
    /// <summary>Every request received, as printed: "page.php champ=valeur ...".</summary>
    public readonly List<string> Journal = new List<string>();

    public LobbyServer(int iPort)
    {
        m_pListener.Prefixes.Add("http://*:" + iPort + "/");
        m_pListener.Start();
        m_pListener.BeginGetContext(Recevoir, null);
    }

    public static void Main(string[] args)
    {
        int iPort = args.Length > 0 ? int.Parse(args[0]) : 8080;
        new LobbyServer(iPort);
        Console.WriteLine("[lobby] listening on port " + iPort + "; the game runs with http_proxy=http://127.0.0.1:" + iPort + " (Ctrl+C stops)");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    void Recevoir(IAsyncResult ar)
    {
        HttpListenerContext ctx;
        try { ctx = m_pListener.EndGetContext(ar); } catch (Exception) { return; }
        m_pListener.BeginGetContext(Recevoir, null);
        string szCorps;
        using (var pLecteur = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) szCorps = pLecteur.ReadToEnd();
        NameValueCollection pChamps = HttpUtility.ParseQueryString(szCorps);
        string szPage = Path.GetFileName(ctx.Request.Url.AbsolutePath);
        string szReponse;
        lock (m_pParties) szReponse = Repondre(szPage, pChamps);
        byte[] pOctets = Encoding.UTF8.GetBytes(szReponse);
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.OutputStream.Write(pOctets, 0, pOctets.Length);
        ctx.Response.Close();
    }

    string Repondre(string szPage, NameValueCollection pChamps)
    {
        string szLog = szPage + string.Concat(pChamps.AllKeys.Where(k => k != null).Select(k => " " + k + "=" + pChamps[k]));
        Journal.Add(szLog);
        Console.WriteLine("[lobby] " + szLog);
        string szIp = pChamps["ip"], szPort = pChamps["port"];
        Partie pPartie = m_pParties.FirstOrDefault(p => p.szIp == szIp && p.szPort == szPort);
        switch (szPage)
        {
            case "reciveinfo.php":
                return m_pParties.Count == 0 ? "Parties:Pas de partie disponible"
                    : "Parties" + string.Concat(m_pParties.Select(p => ":" + p.szIp + ":" + p.szPort + ":" + p.szPseudo));
            case "sendinfo.php":
                m_pParties.RemoveAll(p => p.szIp == szIp && p.szPort == szPort);
                m_pParties.Add(new Partie { szIp = szIp, szPort = szPort, szPseudo = pChamps["pseudo"] });
                return "Partie ajoutée:" + szIp + ":" + szPort;
            case "deleteTable.php":
                m_pParties.Remove(pPartie);
                return "Partie supprimée:" + szIp + ":" + szPort;
            case "AddPlayerTab.php":
                if (pPartie == null) return "Joueur:Pas de partie disponible";
                pPartie.pJoueurs.Add(pChamps["pseudo"]);
                return "Joueur ajouté:" + string.Join(",", pPartie.pJoueurs);
            case "DelPlayerTable.php":
                if (pPartie == null || pPartie.pJoueurs.Count == 0) return "Joueur:Pas de partie disponible";
                pPartie.pJoueurs.RemoveAt(pPartie.pJoueurs.Count - 1);
                return "Joueur retiré:" + string.Join(",", pPartie.pJoueurs);
            case "logco.php":
            case "logjoinco.php":
            case "logdeco.php":
                return "Log:ok";
            default:
                return "Erreur:page inconnue";
        }
    }

    public void Dispose() { m_pListener.Close(); }
}
