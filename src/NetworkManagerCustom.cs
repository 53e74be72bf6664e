/*
 * Extends Unity's NetworkManager to run a main-menu multiplayer flow. The player can host alone,
 * host an online match that is registered with a remote web service, or join a match listed by
 * that service. After a match, a rating and comment form appears before a disconnect log is
 * posted. Button callbacks set flags or start coroutines, and the coroutines post WWWForm requests
 * and write their results into shared boolean fields. Update turns those flags into StartClient
 * calls, join timeouts and teardown, and OnGUI draws the immediate-mode panel and dialogs from the
 * same flags. Service replies are colon-separated strings that are split into arrays and read at
 * fixed indexes.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System;
using System.Security.Principal;

/// <summary>
/// Every piece of menu, connection and session state lives in instance fields. Only sPseudo,
/// bDeleteToDisconnect and iCount are static, so they are shared by every instance of this manager.
/// </summary>
public class NetworkManagerCustom : NetworkManager
{
    /// <summary>
    /// In the custom-match panel this font is applied to GUI.skin, unless its first font name is
    /// the one OnGUI skips. When the field is null the skin font is left as it is.
    /// </summary>
    public Font myFont;
    private static int iCount;
    /// <summary>
    /// Set to 6666 in Awake and again in SetupMenuSceneButtons, then overwritten by GetInfoNetwork
    /// when a host starts. The registration form posts networkPort, not this field.
    /// </summary>
    private int iPort;                           // Port à attribuer à la partie
    private string sIPLocal;                     // IP de l'hôte	
    /// <summary>
    /// Awake starts it as the operating-system user name. The custom panel can edit it (at most 15
    /// characters), and it is posted with the register, log and add-player requests.
    /// </summary>
    public static string sPseudo;				 // pseudo du joueur
  
    /// <summary>
    /// The string "Rejoindre IP" means no address was typed. SetIPAddress copies this field into
    /// networkAddress, and ReceiveData compares networkAddress with that same string to choose
    /// between a quick join and a typed address.
    /// </summary>
    private string textAdressARejoindre;         // texte de l'adresse de l'hôte à rejoindre   

    /// <summary>
    /// Awake fills each style's normal, hover and active backgrounds from the matching Texture2D
    /// fields below. Each style then skins one OnGUI button.
    /// </summary>
    public GUIStyle CustomStQuit = new GUIStyle();
    public GUIStyle CustomStRefresh = new GUIStyle();
    public GUIStyle CustomStPartieRapide = new GUIStyle();
    public GUIStyle CustomStCreer = new GUIStyle();
    public GUIStyle CustomStBouttonVide = new GUIStyle();
    public GUIStyle CustomStBouttonRejoindre = new GUIStyle();

    /// <summary>
    /// Drawn by OnGUI as the background of the custom-match panel, behind the list and buttons.
    /// </summary>
    public Texture2D SprtBGMulti;
    /// <summary>
    /// Textures come in groups of three (normal, hover and click), and Awake copies each group into
    /// one style.
    /// </summary>
    public Texture2D SprtRefresh;
    public Texture2D SprtRefreshSurvol;
    public Texture2D SprtRefreshClick;
    public Texture2D SprtPartieRapide;
    public Texture2D SprtPartieRapideSurvole;
    public Texture2D SprtPartieRapideClick;
    public Texture2D SprtQuitter;
    public Texture2D SprtQuitterSurvol;
    public Texture2D SprtQuitterClick;
    public Texture2D SprtCreer;
    public Texture2D SprtCreerSurvol;
    public Texture2D SprtCreerClick;
    public Texture2D SprtBouttonVide;
    public Texture2D SprtBouttonVideSurvol;
    public Texture2D SprtBouttonVideClick;
		
	public Texture2D SprtBouttonRejoindre;
	public Texture2D SprtBouttonRejoindreSurvol;
	public Texture2D SprtBouttonRejoindreClick;

    /// <summary>
    /// Holds only the result of the create button during the current OnGUI pass. A true value there
    /// starts StartupHost.
    /// </summary>
    private bool bCreerParti;
    /// <summary>
    /// Raised when a register or log request fails. It shows the connection-problem dialog and
    /// locks the menu buttons until that dialog is dismissed.
    /// </summary>
    private bool bPBConnection;
    /// <summary>
    /// Raised when StartHost returns null, in solo or online mode. It shows the dialog that names
    /// the port in use.
    /// </summary>
    private bool bPBCoStartHost;
    /// <summary>
    /// Shows the waiting box with the attempt count. It also counts as an open dialog, so it locks
    /// the menu buttons.
    /// </summary>
    private bool bWaiting;
    private bool bOnwait;
    private bool bIsconnect;
    private bool bBoutonDisconnectNonCharger;
    /// <summary>
    /// ReceiveData sets it once a host address and port are chosen. Update consumes it on the next
    /// frame by calling StartClient.
    /// </summary>
    private bool bIsJointPossible;
    /// <summary>
    /// Update reads and resets it every frame.
    /// </summary>
    public static bool bDeleteToDisconnect;
    /// <summary>
    /// Keeps SetupOtherSceneButtons from wiring the disconnect button more than once per loaded
    /// level. OnLevelWasLoaded clears it.
    /// </summary>
    private bool setOtherScenebuttons;
    private bool bBdDelete;
    /// <summary>
    /// Shows the "no match found" dialog, but only while level 1 is loaded.
    /// </summary>
    private bool bPasDePartie;
    /// <summary>
    /// Stays true while Update counts down the join timeout for the client it just started.
    /// </summary>
    private bool bTentativeConection;
    /// <summary>
    /// When false, the next Update runs the button setup that fits the level, then sets it back to
    /// true.
    /// </summary>
    private bool bLevelinit;
    /// <summary>
    /// Holds -1 until a level load is reported. Update treats 1 as the menu and anything above 1 as
    /// an in-game level.
    /// </summary>
    private int iOnLevelWasLoaded;
    /// <summary>
    /// Shows the "IP not available" dialog on level 1. It is raised by ReceiveData or by a
    /// timed-out join to a typed address.
    /// </summary>
    private bool bWrongCustomIP;
    /// <summary>
    /// OnApplicationQuit sets it so that DeleteTable also sends LogDeco before removing the
    /// entries.
    /// </summary>
    private bool bIsBrutalExit;
    /// <summary>
    /// Chooses the solo hosting path in StartupHost and port 7797 in SetPort.
    /// </summary>
    private bool bJouerSeul;
    /// <summary>
    /// Selected row of the custom-match list. Row 0 is always the "Partie rapide" quick-match
    /// entry.
    /// </summary>
    private int selectionGridInt;


    /// <summary>
    /// Listing endpoint read by ReceiveData and ReceiveTableIp. Several coroutines declare a local
    /// variable with the same name that shadows this field for their own endpoint.
    /// </summary>
    private string ServerDataIPURL = "http://www.gameserver.example/karneage/reciveinfo.php";
    private string ipAddress;				     // IP de l'hôte récupérée	
    /// <summary>
    /// The last listing reply from ReceiveData or ReceiveTableIp, split on ':'.
    /// </summary>
    private string[] sIpReceive;                 // IP de l'hôte dans un tableau
    
    private bool bPlayerAjouter;                 // Pour l'ajout du joueur dans la BDD pour éviter les doublons
    private float fTimeOutCo;                    // Pour timeout lors de la tentative de connexion
    /// <summary>
    /// Update subtracts Time.deltaTime from this value each frame. At 60 fps, the 3-second budget
    /// ends an attempt after about 180 frames.
    /// </summary>
    private float fTimerConection;               // Pour timeout lors de la tentative de connexion
    private int iTentativNum;                    // Pour le Tentativ afficher sur l'écran d'attente

    /// <summary>
    /// Free text from the rating form, capped at 300 characters by the TextArea. LogDeco posts it.
    /// </summary>
    private string sCommentaire;
    private string sCommentaireZero;
    /// <summary>
    /// Shown as "n/6". It starts at 5, and the +/- buttons keep it between iNoteMin (3) and
    /// iNoteMax (6).
    /// </summary>
    private int iNote;
    private int iNoteMax;
    private int iNoteMin;
    private bool bNote;
    /// <summary>
    /// Tooltip of the minus button. It is replaced by a random sNeg line when minus is pressed at
    /// the lower bound.
    /// </summary>
    private string sNoteMoins;
    /// <summary>
    /// Shows the custom-match panel. The panel's own buttons, PartieCustom and Option change it.
    /// </summary>
    private bool bIsCustomParty;
    /// <summary>
    /// Shows the thank-you box after the rating form. Its Ok button starts LogDeco.
    /// </summary>
    private bool bRemerciment;
    private bool bIsBouttonPosChanged;
    /// <summary>
    /// Pool of tooltip lines, drawn with UnityEngine.Random.Range(0, Length), which never returns
    /// Length.
    /// </summary>
    private string[] sNeg = {
		"Je vous avais pourtant dit de ne pas y toucher", "Nooooon", "C'est vraiment si mauvais?", "Pourquoi tant de haine :(",
		"...Navrant", "Ce bouton est en beta vous allez tout casser", "Désolé mais je ne peux pas vous \nlaisser appuyer sur ce bouton ", 
		"Non l'autre bouton", "S'il vous plaît....pas ce bouton", "D'accord. Le test est fini. Bravo. \nRetournez chercher votre gâteau à l'annexe de récupération.",
		"Vous m'entendez ?", "Vous ne devriez pas cliquer ici. C'est dangereux.", "malgré votre comportement agressif,\n tout ce que vous avez réussi à briser\n jusqu'à présent, c'est mon coeur.",
		"Qui préparera des gâteaux si je meurs ? Vous ?", "the cake is a lie" };  // Test inverse de positif

    /// <summary>
    /// Current Windows identity. SetPseudo falls back to its Name.
    /// </summary>
    private WindowsIdentity id;
    private string sTempsDeJeux;
    /// <summary>
    /// Counts seconds while level 2 is loaded. LogDeco formats it into sTempsDeJeux and resets it
    /// to zero.
    /// </summary>
    private float fTempsdeJeux;
    /// <summary>
    /// After ReceiveTableIp this refers to the same array as sIpReceive. OnGUI reads it in groups
    /// of three.
    /// </summary>
    private string[] sTabAdressIp;               // Tableau contenant les Ip disponbniles récuréées sur la base de données
    private bool bCommentairePossible;           // Sert a affiché le commentaire fin de partie une foi. 

    // Use this for initialization
    void Awake ()
	{        
        // Affectation des background a chaque état des boutons influencés par mes définitions en dessous
        CustomStQuit.active.background = SprtQuitterClick;
        CustomStQuit.normal.background = SprtQuitter;
        CustomStQuit.hover.background = SprtQuitterSurvol;
        
        CustomStRefresh.normal.background = SprtRefresh;
        CustomStRefresh.hover.background = SprtRefreshSurvol;
        CustomStRefresh.active.background = SprtRefreshClick;
        
        // All three states of this style use the same texture, so the button shows no hover or
        // click change.
        CustomStPartieRapide.normal.background = SprtPartieRapide;
        CustomStPartieRapide.hover.background = SprtPartieRapide;
        CustomStPartieRapide.active.background = SprtPartieRapide;
        
        CustomStCreer.active.background = SprtCreerClick;
        CustomStCreer.normal.background = SprtCreer;
        CustomStCreer.hover.background = SprtCreerSurvol;
        
        CustomStBouttonRejoindre.active.background = SprtBouttonRejoindreClick;
        CustomStBouttonRejoindre.normal.background = SprtBouttonRejoindre;
        CustomStBouttonRejoindre.hover.background = SprtBouttonRejoindreSurvol;

        CustomStBouttonVide.normal.background = SprtBouttonVide;
        CustomStBouttonVide.hover.background = SprtBouttonVideSurvol;
        CustomStBouttonVide.active.background = SprtBouttonVideClick;

        bCreerParti = false;                    // Declaration variables dans Awake pas OnLevelWasLoaded( La fonction qui se déclarerait a chaque fois)
        bCommentairePossible = false;
        bJouerSeul = false;
		textAdressARejoindre = "Rejoindre IP";
        selectionGridInt = 0;
        fTempsdeJeux = 0.0f;
        sTempsDeJeux = "00:00:00";
        
        bNote = false;
        iNote = 5;
        iNoteMax = 6;
        iNoteMin = 3;
        sNoteMoins = "Ce bouton est en beta merci de ne pas le toucher :)";
        bRemerciment = false;
        
        // The same values are assigned again in SetupMenuSceneButtons, so a return to the menu
        // starts from this state.
        ServerDataIPURL = "http://www.gameserver.example/karneage/reciveinfo.php";
        iPort = 6666;
        sIPLocal = "NotInit";
        // The pseudo starts as the OS user name, which is also printed to the log. The identity is
        // kept for SetPseudo.
        id = WindowsIdentity.GetCurrent();
        print(Environment.UserName);
        sPseudo = Environment.UserName;
        ipAddress = "Rejoindre IP";
        bPlayerAjouter = false;
        
        bLevelinit = false;
        bTentativeConection = false;
        bIsBrutalExit = false;
        // Join timeout in seconds. The countdown starts full.
        fTimeOutCo = 3.0f;
        fTimerConection = fTimeOutCo;
        iTentativNum = 0;
        
        bIsBouttonPosChanged = true;
        bIsCustomParty = false;
        
        bPasDePartie = false;
        bIsconnect = false;
        bIsJointPossible = false;
        iCount = 0;
        
        // Each button has its listeners cleared before one is added, so running setup again never
        // stacks handlers. Every named button must exist in the scene that is loaded when Awake
        // runs.
        GameObject.Find("ButtonStartHost").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonStartHost").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(JouerSeul));
        GameObject.Find("ButtonQuit").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonQuit").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(QuitToWindows));
        GameObject.Find("ButtonSettingJoin").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonSettingJoin").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(PartieCustom));
        GameObject.Find("ButtonSettings").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonSettings").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(Option));
        GameObject.Find("ButtonCreajeux").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonCreajeux").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(lienCrea));
        
        // While this is -1, the first Update only marks init as done and wires nothing. Button
        // wiring waits until OnLevelWasLoaded reports a level.
        iOnLevelWasLoaded = -1;
        bOnwait = true;
        bBoutonDisconnectNonCharger = true;
        bPBCoStartHost = false;
        bPBConnection = false;
        bWaiting = false;
        bDeleteToDisconnect = false;
        setOtherScenebuttons = false;
        bBdDelete = false;
        bWrongCustomIP = false;
        
        sCommentaire = "Un petit commentaire...";
        sCommentaireZero = "\n\nMerci à vous d'avoir joué!\n Les travaux avancent bien.\n Une nouvelle version  \na la prochaine build, \nn'hésitez pas\n à nous la demander. :)";
    }

    /// <summary>
    /// Opens the external page in the default browser. Awake and SetupMenuSceneButtons wire it to
    /// ButtonCreajeux.
    /// </summary>
    void lienCrea()
    {
        Application.OpenURL("http://www.gameschool.example?cjtag=karneage16");
    }

    /// <summary>
    /// Online: cancels pending coroutines, starts SendData to register the match, then starts the
    /// host and, if a client came back, logs the connection with LogCo. Solo: only starts the host.
    /// If solo hosting fails, it shows the same dialog and clears solo mode, so the next SetPort
    /// picks the online port.
    /// </summary>
    public void StartupHost()
    {
        // SetPort must run first, because StartHost uses the networkPort it assigns.
        SetPort();
        GetInfoNetwork();
        if (bJouerSeul == false)
        {
            // StopAllCoroutines cancels any listing or join request that is still running, so its
            // reply cannot raise join flags while this client hosts.
            StopAllCoroutines();
            StartCoroutine(SendData());
            NetworkClient iConnexion = StartHost();
            if (iConnexion != null)
            {
                StartCoroutine(LogCo());
            }
            else
            {
                bPBCoStartHost = true;
            }
        }
        else
        {
            NetworkClient iConnexion = StartHost();
            if (iConnexion == null)
            {
                bPBCoStartHost = true;
                bJouerSeul = false;
            }
        }
    }

    /// <summary>
    /// Joining is asynchronous. This method only copies the typed address into networkAddress, sets
    /// the port and starts ReceiveData. The client is started later in Update, once ReceiveData
    /// sets bIsJointPossible.
    /// </summary>
    public void JoinGame()
    {
        // Cleared before the new request, so a leftover true cannot make Update start a client
        // before the new reply arrives.
        bIsJointPossible = false;
        SetIPAddress();
        SetPort();
        StopAllCoroutines();
        StartCoroutine(ReceiveData());
        
    }

    /// <summary>
    /// Fills iPort and sIPLocal. SendData and LogCo post sIPLocal as this host's address.
    /// </summary>
    private void GetInfoNetwork()
    {
        iPort = NetworkServer.listenPort;
        sIPLocal = Network.player.ipAddress;                            
    }
	
    /// <summary>
    /// Splits a count of seconds into hours, minutes and seconds by truncation, without zero
    /// padding. Example: 3725.8 s gives 1 hour and 125.8 s left, then 2 minutes and 5.8 s left,
    /// then 5 seconds, so the result is "1:2:5".
    /// </summary>
    private string TransformTemps(float _TempsSec)
	{
        string sTemps;
        float fHeure;
        float fMinute;
        float fSeconde;

        fHeure = (int)(_TempsSec / 3600f);
        _TempsSec = _TempsSec - (fHeure * 3600);
        fMinute = (int)(_TempsSec / 60f);
        _TempsSec = _TempsSec - (fMinute * 60);
        fSeconde = (int)_TempsSec;

        sTemps = fHeure.ToString() + ":" + fMinute.ToString() + ":" + fSeconde.ToString();
        return sTemps;
    }

    /// <summary>
    /// Registers the hosted match by posting the port, local IP and pseudo. The local URL shadows
    /// the listing field. A transport error raises the connection dialog, and both outcomes set
    /// bBdDelete.
    /// </summary>
    IEnumerator SendData()
    {
        string ServerDataIPURL = "http://www.gameserver.example/karneage/sendinfo.php";
        WWWForm form = new WWWForm();
        // Posts networkPort as SetPort chose it (7787 online). ReceiveData later parses a port
        // from the listing reply.
        form.AddField("port", networkPort.ToString());
        form.AddField("ip", sIPLocal);
        form.AddField("pseudo", sPseudo);

        WWW w = new WWW(ServerDataIPURL, form);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            bPBConnection = true;
            print(w.error);
            bBdDelete = true;
        }
        else
        {
            string sReData = w.text;
            bBdDelete = true;
        }
    }

    /// <summary>
    /// Posts a host-connection log with the IP, the pseudo and a local timestamp in dd/MM/yy
    /// HH:mm:ss format. StartupHost starts it only after StartHost has returned a client.
    /// </summary>
    IEnumerator LogCo()
    {
        string ServerDataIPURL = "http://www.gameserver.example/karneage/logco.php";
        string sDateTime = System.DateTime.Now.ToString("dd/MM/yy HH:mm:ss");

        
        WWWForm form = new WWWForm();
        form.AddField("ip", sIPLocal);
        form.AddField("pseudo", sPseudo);
        form.AddField("datetime", sDateTime);
        WWW w = new WWW(ServerDataIPURL, form);

        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            bPBConnection = true;
            print(w.error);
            bBdDelete = true;
        }
        else
        {            
            string sReData = w.text;
            bBdDelete = true;
        }
    }

    /// <summary>
    /// Client counterpart of LogCo, started by Update once level 2 loads during a join attempt.
    /// </summary>
    IEnumerator LogJoinCo()
    {
        string ServerDataIPURL = "http://www.gameserver.example/karneage/logjoinco.php";
        // sIPLocal is replaced by the joined host's address. This log and the later LogDeco
        // therefore post that address instead of this machine's address.
        sIPLocal = base.networkAddress;
        string sDateTime = System.DateTime.Now.ToString("dd/MM/yy HH:mm:ss");
        WWWForm form = new WWWForm();
        form.AddField("ip", sIPLocal);
        form.AddField("pseudo", sPseudo);
        form.AddField("datetime", sDateTime);

        WWW w = new WWW(ServerDataIPURL, form);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {            
            bPBConnection = true;
            print(w.error);
            bBdDelete = true;
        }
        else
        {
            string sReData = w.text;
            bBdDelete = true;
        }
    }

    /// <summary>
    /// Posts the end-of-session record: address, pseudo, time, play time as h:m:s, rating and
    /// comment. It consumes session state, so a second call without a new match would post 0:0:0
    /// and "NotInit".
    /// </summary>
    IEnumerator LogDeco()
    {
        string ServerDataIPURL = "http://www.gameserver.example/karneage/logdeco.php";
        
        sTempsDeJeux = TransformTemps(fTempsdeJeux);
        fTempsdeJeux = 0.0f;

        string sDateTime = System.DateTime.Now.ToString("dd/MM/yy HH:mm:ss");
        WWWForm form = new WWWForm();
        form.AddField("ip", sIPLocal);
        // Reset only after the old value has been added to the form, so this request still carries
        // the address.
        sIPLocal = "NotInit";
        form.AddField("pseudo", sPseudo);
        form.AddField("datetime", sDateTime);
        form.AddField("gametime", sTempsDeJeux);
        form.AddField("note", iNote);
        form.AddField("commentaire", sCommentaire);

        WWW w = new WWW(ServerDataIPURL, form);
        // WaitWhile checks isDone every frame until the request completes, and only then reads
        // error or text.
        yield return new WaitWhile(()=> !w.isDone);
        if (!string.IsNullOrEmpty(w.error))
        {            
            bPBConnection = true;           
            bBdDelete = true;
        }
        else
        {
            string sReData = w.text;
            bBdDelete = true;
        }
    }   
    /// <summary>
    /// Refreshes the match list for the custom panel. Unlike ReceiveData, it never starts a join,
    /// and a transport error is only printed.
    /// </summary>
    IEnumerator ReceiveTableIp()
    {
        WWW w = new WWW(ServerDataIPURL);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
        }
        else
        {
            string sReceiveData = w.text;
            // Index 1 holds either the no-match marker or the first address. OnGUI then treats the
            // array as groups of three: row i shows element 3i followed by element 3i-2, and
            // element 3i-2 is also the address taken when that row is joined.
            sIpReceive = sReceiveData.Split(':');
            sTabAdressIp = new string[sIpReceive.Length];
            sTabAdressIp = sIpReceive;
            if (sIpReceive[1] == "Pas de partie disponible")
            {
                bPasDePartie = true;
                bWaiting = false;
            }
            else
            {
                bPasDePartie = false;
            }
        }
    }

    /// <summary>
    /// Chooses the host to join. If networkAddress still holds the sentinel, the first listed entry
    /// is used: index 1 as address and index 2 as port. Otherwise the typed address is kept only if
    /// it equals some element of the reply. Success sets bIsJointPossible for Update, and failure
    /// sets bPasDePartie or bWrongCustomIP, which open dialogs.
    /// </summary>
    IEnumerator ReceiveData()
    {
        WWW w = new WWW(ServerDataIPURL);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            bPBConnection = true;
            print(w.error);
        }
        else
        {
            string sReceiveData = w.text;
            sIpReceive = sReceiveData.Split(':'); // Va separer la chaine recu a chaque :          
            // A reply with a single field has no index 1, and reading it throws before any flag is
            // set.
            if (sIpReceive[1] == "Pas de partie disponible")  // Vérifie s'il n'y a aucune partie en attente
            {                
                bPasDePartie = true;
                bWaiting = false;
            }
            else
            {
                bPasDePartie = false;
                if (base.networkAddress == "Rejoindre IP")
                {
                    int iTailleMax = sIpReceive.Length;
                    int TestTab = 3;
                    // A split of exactly three elements, such as [x, addr, port], passes this
                    // check: addr becomes the address and port the port.
                    if (TestTab <= iTailleMax) //Si il y au moins trois élements dans le tableau
                    {
                        base.networkAddress = sIpReceive[1];
                        // Int32.Parse throws if the third field is not a decimal number. The
                        // coroutine then ends without setting the join flag.
                        base.networkPort = Int32.Parse(sIpReceive[2]);
                        bIsJointPossible = true;
                    }
                    else
                    {
                        bPasDePartie = true;
                        bWaiting = false;
                    }
                }
                else
                {
                    // Assumes failure first. The loop below clears the flag when any element of
                    // the reply equals the typed address, and one match is enough.
                    bWrongCustomIP = true;      //Sinon prépare l'indésirable pour la condition dans update
                    for (int i = 0; i < sIpReceive.Length; i++)
                    {
                        if (base.networkAddress == sIpReceive[i]) //Si l'IP est correcte retire l'élément indésirable
                        {
                            bIsJointPossible = true;
                            bWrongCustomIP = false;
                        }
                    }                    
                }                                       
            }            
        }
    }

    /// <summary>
    /// Registers this client with the match it joined. A success sets bPlayerAjouter, and the
    /// no-match marker ends the coroutine without changing it.
    /// </summary>
    IEnumerator AddPlayerTab(string _networkAddress, int _networkPort, string _sPseudo)
    {
        WWWForm form = new WWWForm();
        form.AddField("port", _networkPort.ToString());
        form.AddField("ip", _networkAddress);
        form.AddField("pseudo", _sPseudo);

        string AddPlayerURL = "http://www.gameserver.example/karneage/AddPlayerTab.php";
        WWW w = new WWW(AddPlayerURL, form);
        
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
        }
        else
        {
            string sReceiveData = w.text;          
            string[] sIpReceived = sReceiveData.Split(':');
            if (sIpReceived[1] == "Pas de partie disponible")
            {
                yield break;
            }
            else
            {
                bPlayerAjouter = true;
            } 
        }
    }

    /// <summary>
    /// Removes this client from the match's player record. It clears bPlayerAjouter unless the
    /// reply carries the no-match marker.
    /// </summary>
    IEnumerator SubPlayerTab(string _networkAddress, int _networkPort)
    {
        WWWForm form = new WWWForm();
        form.AddField("port", _networkPort.ToString());
        form.AddField("ip", _networkAddress);

        string AddPlayerURL = "http://www.gameserver.example/karneage/DelPlayerTable.php";
        WWW w = new WWW(AddPlayerURL, form);
        yield return new WaitWhile(() => !w.isDone);
        
        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
        }
        else
        {
            string sReceiveData = w.text;
            string[] sIpReceive = sReceiveData.Split(':');
            if (sIpReceive[1] == "Pas de partie disponible")
            {
                yield break;
            }
            else
            {
                bPlayerAjouter = false;
            }
        }
    }

    /// <summary>
    /// Copies the panel's text into both ipAddress and networkAddress. The sentinel therefore
    /// reaches networkAddress and selects a quick join in ReceiveData.
    /// </summary>
    private void SetIPAddress()
    {
        ipAddress = textAdressARejoindre;
        base.networkAddress = ipAddress;
    }

    /// <summary>
    /// Replaces the pseudo with the Windows account name only when it is exactly "Pseudo".
    /// </summary>
    private void SetPseudo()
    {
        if (sPseudo == "Pseudo")
        {
            sPseudo = id.Name;
        }
    }
    
    /// <summary>
    /// Online hosting and joining use 7787, and solo uses 7797. The can't-create tooltip shows
    /// whichever port was set.
    /// </summary>
    private void SetPort()
    {
        if (bJouerSeul == false)
        {
            base.networkPort = 7787;
        }
        else
        {
            base.networkPort = 7797;
        }
    }
    
    /// <summary>
    /// Only records the level and clears the init flags. The button wiring for that level runs in
    /// the next Update.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        iOnLevelWasLoaded = level;  // Je capture pour le tester dans update 
        setOtherScenebuttons = false;
        bLevelinit = false;
    }

    // Update is called once per frame
    void Update ()
	{   
        // Runs once after each level load: level 1 rewires the menu, levels above 1 wire the
        // disconnect button, and level 0 or -1 does nothing.
        if (!bLevelinit)
        {            
            if (iOnLevelWasLoaded == 1)
            {
                SetupMenuSceneButtons();
            }
            else if (iOnLevelWasLoaded > 1)
            {                
                SetupOtherSceneButtons();          
            }
            bLevelinit = true;
        }

        // Consumes the join request exactly once, then starts the timeout countdown and shows the
        // waiting box.
        if (bIsJointPossible)
        {            
            base.StartClient();
            bIsJointPossible = false;
            bTentativeConection = true;
            bWaiting = true;            
        }
        
        // Play time only accumulates while level 2 is loaded, so menu time is excluded from the
        // logged duration.
        if(Application.loadedLevel == 2)
        {
            fTempsdeJeux = fTempsdeJeux + Time.deltaTime;
        }

        if (bTentativeConection)
        {
            // Reaching level 2 during an attempt means the connection worked. The player is added
            // and logged, the join state is reset, and ipAddress goes back to the sentinel.
            if (Application.loadedLevel == 2)
            {
                StopCoroutine(AddPlayerTab(base.networkAddress, base.networkPort, sPseudo));
                StartCoroutine(AddPlayerTab(base.networkAddress, base.networkPort, sPseudo));
                StartCoroutine(LogJoinCo());// Ajoute le joueur dans la bdd
                bTentativeConection = false;
                bWaiting = false;
                iTentativNum = 0;
                fTimerConection = fTimeOutCo;
                ipAddress = "Rejoindre IP"; // sert a rédupérérer les valeurs de l'ip dinamique au cas ou on retente une autre partie
            }
            else if (fTimerConection <= 0)
            {
                base.StopClient();
                StartCoroutine(SendDeleteTableNonCo()); // suppression BDD de la partie inexistante
                iTentativNum++;
                bTentativeConection = false;
                if (ipAddress == "Rejoindre IP") // recherche la premier partie disponible
                {
                    JoinGame();
                }
                else // recherche une autre partie 
                {
                    bWaiting = false;
                    bWrongCustomIP = true;
                    base.networkAddress = "Rejoindre IP";
                    ipAddress = "Rejoindre IP";
                    textAdressARejoindre = "Rejoindre IP";
                }
                fTimerConection = fTimeOutCo;
                
            }
            else
            {
                fTimerConection = fTimerConection - Time.deltaTime;
            }
        }
        
        // The flag is set from outside this class. It is cleared here; online the server entries
        // are removed, solo the host is stopped.
        if (bDeleteToDisconnect)
        {
            if (bJouerSeul == false)
            {
                bDeleteToDisconnect = false;
                DeleteTable();
            }
            else
            {
                bDeleteToDisconnect = false;
                base.StopHost(); // Stop avec la fonction jouer seul 
            }
        }
    }
    /// <summary>
    /// Wired to ButtonStartHost. The solo flag must be set before StartupHost, because SetPort and
    /// StartupHost's branch both read it.
    /// </summary>
    private void JouerSeul()
    {
        bJouerSeul = true;
        StartupHost();
    }

    void OnGUI()
	{
       
                
        // While any dialog, wait box or rating screen is open, the six uGUI menu buttons are
        // disabled so no second action can start. They are only enabled again on level 1.
        if (bPasDePartie == true || bWaiting == true || bWrongCustomIP == true || bPBConnection == true || bPBCoStartHost == true || bNote == true || bRemerciment == true)
        {
            GameObject.Find("ButtonStartHost").GetComponent<UnityEngine.UI.Button>().interactable = false;
            GameObject.Find("ButtonSettings").GetComponent<UnityEngine.UI.Button>().interactable = false;
            GameObject.Find("ButtonSettingJoin").GetComponent<UnityEngine.UI.Button>().interactable = false;
            GameObject.Find("ButtonCredit").GetComponent<UnityEngine.UI.Button>().interactable = false;
            GameObject.Find("ButtonQuit").GetComponent<UnityEngine.UI.Button>().interactable = false;
            GameObject.Find("ButtonCreajeux").GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else if (Application.loadedLevel == 1)
        {
            GameObject.Find("ButtonStartHost").GetComponent<UnityEngine.UI.Button>().interactable = true;
            GameObject.Find("ButtonSettings").GetComponent<UnityEngine.UI.Button>().interactable = true;
            GameObject.Find("ButtonSettingJoin").GetComponent<UnityEngine.UI.Button>().interactable = true;
            GameObject.Find("ButtonCredit").GetComponent<UnityEngine.UI.Button>().interactable = true;
            GameObject.Find("ButtonQuit").GetComponent<UnityEngine.UI.Button>().interactable = true;
            GameObject.Find("ButtonCreajeux").GetComponent<UnityEngine.UI.Button>().interactable = true;
        }

        if (bIsCustomParty == true)
        {
            bool bIsRejoindre = false;
            bool bQuitter = false;
            bool bKactu = false;
            bool bPlusdepartie = false;

            string[] TsPartieProposee;
            // The list shows at most five rows: the quick-match row plus four matches. More
            // matches than that set bPlusdepartie, which reveals the manual IP field.
            int iLengtTableau = 5;

            if (myFont != null)
            {
                if (myFont.fontNames[0] != "Coco Puff")
                {
                    GUI.skin.font = myFont;
                }
            }

            int iLengthTableauGrip = 0;
            // Layout is derived from the screen size. At 1920x1080: base width 640, unit 42.67,
            // button width 256, list width 554.67, left offset -320, half height 540, row height
            // 67.5.
            float nfWidthBase = Screen.width / 3.0f;
            float nfHeightBase = nfWidthBase / 15.0f;
            float nfWidthPartie = nfHeightBase * 6.0f;   // Base Boutons
            float nfSlotDivise = nfHeightBase * 13.0f;    // DebInner
            float nfDebutBase = -(Screen.width / 6);       // Debut Base largeur TotalBackground Pos0
            float nfDebutHeight = Screen.height / 2f;     // Debut Base hauteur Totalbackground Pos0
            float nfHeightTour = nfDebutHeight / 8f;      // nfhauteurBoutonBase
            float nfPseudoBase = nfDebutHeight / 30;      // distance de la fin du cadre pseudo

            // Each match uses three reply elements after the first, so there are (Length-1)/3
            // matches. For example, 7 elements give 2 matches, and with the quick-match row that
            // makes 3 rows. A null list gives only the quick-match row.
            if (sTabAdressIp != null)
            {
                iLengthTableauGrip = sTabAdressIp.Length; // first indexe  
                iLengthTableauGrip = (iLengthTableauGrip - 1) / 3;
            }
            iLengthTableauGrip += 1;
            if (iLengthTableauGrip > iLengtTableau)
            {
                bPlusdepartie = true;
                iLengthTableauGrip = iLengtTableau;
            }
            TsPartieProposee = new string[iLengthTableauGrip];
            TsPartieProposee[0] = "Partie rapide";
            if (sTabAdressIp != null)
            {
                for (int i = 1; i < iLengthTableauGrip; i++)
                {
                    TsPartieProposee[i] = sTabAdressIp[i * 3] + " " + sTabAdressIp[(i * 3) - 2];
                }
            }
            
            GUI.DrawTexture(new Rect(Screen.width / 2 + nfDebutBase, Screen.height / 2f - (Screen.height / 4f), nfWidthBase, nfHeightTour * 8.75f), SprtBGMulti); // Backgroumd Texture totaliseur
            
            // With only the quick-match row there is nothing to choose, so the list and the join
            // button are not drawn.
            if (iLengthTableauGrip > 1)
            {
                selectionGridInt = GUI.SelectionGrid(new Rect(Screen.width / 2 + (nfHeightBase * 1.5f) + nfDebutBase, Screen.height / 2 - (Screen.height / 4 ) + nfHeightTour + nfPseudoBase, nfSlotDivise - nfHeightBase, nfHeightTour * 5), selectionGridInt, TsPartieProposee, 1);
                bIsRejoindre = GUI.Button(new Rect(Screen.width / 2 + (nfHeightBase * 2) + nfDebutBase + nfWidthPartie, Screen.height / 2 + nfHeightTour * 3.3f, nfWidthPartie, nfHeightTour), string.Empty, CustomStBouttonRejoindre);
            }

            
            bKactu = GUI.Button(new Rect(Screen.width / 2 + (nfHeightBase) + nfDebutBase + (nfWidthPartie * 2 ), Screen.height / 2 - (nfHeightTour * 3.65f), (nfHeightTour / 2), nfHeightTour / 2), string.Empty, CustomStRefresh);
            bCreerParti = GUI.Button(new Rect(Screen.width / 2 + (nfHeightBase * 1.5f) + nfDebutBase, Screen.height / 2 + (nfHeightTour * 2.5f), nfWidthPartie, nfHeightTour * 1.8f), string.Empty, CustomStCreer);
            bQuitter = GUI.Button(new Rect(Screen.width / 2 - nfDebutBase - (nfWidthPartie / 8) + (nfHeightBase / 2),(Screen.height / 2 - (Screen.height / 4) + nfPseudoBase / 4), nfHeightTour / 3, nfHeightTour / 3), string.Empty, CustomStQuit);

            if (bPlusdepartie == true)
            {
                // The typed address is capped at 15 characters, which is the length of the longest
                // dotted IPv4 address.
                textAdressARejoindre = GUI.TextField(new Rect(Screen.width / 2 + (nfHeightBase * 2.1f) + nfDebutBase, Screen.height / 2 - (nfHeightTour * 3.6f), nfSlotDivise * 0.8f, nfHeightTour / 1.8f), textAdressARejoindre, 15);
            }
            // Edits the static pseudo directly. The next register or log request posts the new
            // value.
            sPseudo = GUI.TextField(new Rect(Screen.width / 2 + (nfHeightBase * 2) + nfDebutBase + nfWidthPartie, Screen.height / 2 + (nfHeightTour * 2.65f), nfWidthPartie, nfHeightTour / 1.8f), sPseudo, 15);

            // The refresh button fetches the list again in the background. The rows update on
            // later OnGUI passes once the reply arrives.
            if (bKactu == true)
            {
                StartCoroutine(ReceiveTableIp());
            }

            // Each action button also closes the panel. Picking a listed row with no typed text
            // copies that row's address into the field, so JoinGame joins it as a typed address. A
            // typed address is used as it is, and row 0 with no text performs a quick join.
            if (bIsRejoindre == true)
            {
                bIsCustomParty = !bIsCustomParty;
                bIsBouttonPosChanged = false;
                if ((selectionGridInt != 0) && (textAdressARejoindre == "Rejoindre IP"))
                {
                    textAdressARejoindre = sTabAdressIp[(selectionGridInt * 3) - 2]; // meme coeff - 2 de l'ip
                    JoinGame();
                }
                else if (textAdressARejoindre != "Rejoindre IP")
                {
                    JoinGame();
                }
                else
                {
                    JoinGame();
                }
            }
            else if (bCreerParti == true)
            {
                bIsCustomParty = !bIsCustomParty;
                bIsBouttonPosChanged = false;
                StartupHost();
            }
            else if (bQuitter == true)
            {
                bIsCustomParty = !bIsCustomParty;
                bIsBouttonPosChanged = false;
            }
        }

        // Shown once after returning to the menu from a match. Ok closes it and opens the
        // thank-you box, and nothing is posted yet.
        if (bNote == true)
        {
            bool bOklet = false;
            bool bPlus = false;
            bool bMoins = false;
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 200, 200), "Note");

            bMoins = GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 60, 20, 20), new GUIContent("-", sNoteMoins));
            bPlus = GUI.Button(new Rect(Screen.width / 2 + 20, Screen.height / 2 - 60, 20, 20), new GUIContent("+", "Cliquez :)"));
            GUI.Label(new Rect(Screen.width / 2 - 10, Screen.height / 2 - 60, 20, 20), iNote.ToString() + "/6");
            sCommentaire = GUI.TextArea(new Rect(Screen.width / 2 - 80, Screen.height / 2 - 20, 160, 80), sCommentaire, 300);
            bOklet = GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2 + 70, 160, 20), new GUIContent("Ok", "Merci d'avoir joué :)"));
            // Tooltip labels are drawn in red. The colour goes back to white at the end of the
            // block, so later GUI calls are not tinted.
            GUI.contentColor = Color.red;
            GUI.Label(new Rect(Screen.width / 2 - 120, Screen.height / 2 + 105, 300, 80), GUI.tooltip);

          
            if (bOklet == true)
            {
                bNote = false;
                bRemerciment = true;              
            }
            // Plus stops at 6. Minus stops at 3, and pressing it at 3 swaps its tooltip for a
            // random sNeg line instead. From 5, two presses of minus reach 3 and the third changes
            // the tooltip.
            if (bPlus == true)
            {
                if (iNote < iNoteMax)
                {
                    iNote++;
                }
                bPlus = false;
                bMoins = false;
            }
            else if (bMoins == true)
            {
                if (iNote > iNoteMin)
                {
                    iNote--;
                }
                else
                {                    
                    int iRandInverse = UnityEngine.Random.Range(0, sNeg.Length); // random inversé                    
                    sNoteMoins = sNeg[iRandInverse];
                }
                bPlus = false;
                bMoins = false;
            }
            GUI.contentColor = Color.white;
        }
        // Its Ok starts LogDeco, so the rating and comment are posted only after both boxes are
        // dismissed.
        if (bRemerciment == true)
        {
            bool bOk2 = false;
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 200, 200), sCommentaireZero);
            bOk2 = GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2 + 70, 160, 20), new GUIContent("Ok", "Merci a vous on vous aime :)"));
            GUI.contentColor = Color.red;
            GUI.Label(new Rect(Screen.width / 2 - 80, Screen.height / 2 + 105, 300, 20), GUI.tooltip);
            if (bOk2 == true)
            {
                bRemerciment = false;
                StartCoroutine(LogDeco());
            }
            GUI.contentColor = Color.white;
        }

        // Closes by itself once a level above 1 has loaded, that is, when the joined match's scene
        // arrives.
        if (bWaiting == true)
        {
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 25, 200, 50), "Patientez " + iTentativNum.ToString() + " ");
            if (iOnLevelWasLoaded > 1)
            {
                bWaiting = false;
            }
        }

        // Only drawn on level 1. Ok resets the attempt count shown in the waiting box.
        if (bPasDePartie == true && Application.loadedLevel == 1)
        {           
            bool bPasDePartieOk = false;
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 25, 200, 50), "Pas de partie trouvée ");
            bPasDePartieOk = GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2, 160, 20), new GUIContent("Ok", "vous devriez créer une partie "));
            GUI.contentColor = Color.red;
            GUI.Label(new Rect(Screen.width / 2 - 120, Screen.height / 2 + 25, 300, 20), GUI.tooltip);
            if (bPasDePartieOk == true)
            {
                iTentativNum = 0;
                bPasDePartie = false;
            }
            GUI.contentColor = Color.white;
        }
        // Ok puts the sentinel back into all three address fields, so the next join attempt is a
        // quick join.
        if (bWrongCustomIP == true && Application.loadedLevel == 1)
        {
            bool bWrongCustomIPOk = false;
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 25, 200, 50), "L'IP n'est pas disponible ");
            bWrongCustomIPOk = GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2, 160, 20), new GUIContent("Ok", "Vérifiez l'adresse IP "));
            GUI.contentColor = Color.red;
            GUI.Label(new Rect(Screen.width / 2 - 120, Screen.height / 2 + 25, 300, 20), GUI.tooltip);
            if (bWrongCustomIPOk == true)
            {
                iTentativNum = 0;
                bWrongCustomIP = false;
                bWaiting = false;
                base.networkAddress = "Rejoindre IP";
                ipAddress = "Rejoindre IP";
                textAdressARejoindre = "Rejoindre IP";
            }
            GUI.contentColor = Color.white;
        }
        // Drawn in any scene. Ok only closes the dialog, and Menu also calls StopHost.
        if (bPBConnection == true)
        {
            
            bool bOk = false;
            bool bRetourMenu = false;
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 25, 200, 50), "Problème de connexion ");
            bOk = GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2, 80, 20), new GUIContent("Ok", "vous pouvez quand même jouer en solo "));
            bRetourMenu = GUI.Button(new Rect(Screen.width / 2 + 10, Screen.height / 2, 80, 20), new GUIContent("Menu", "Attention vous allez retourner au Menu "));
            GUI.contentColor = Color.red;
            GUI.Label(new Rect(Screen.width / 2 - 120, Screen.height / 2 + 25, 300, 20), GUI.tooltip);
            if (bOk == true)
            {
                bPBConnection = false;
            }
            else if (bRetourMenu == true)
            {
                base.StopHost();
                bPBConnection = false;
            }
            GUI.contentColor = Color.white;
        }
        // The tooltip names networkPort, which is 7787 or 7797 depending on the mode SetPort saw.
        if (bPBCoStartHost == true)
        {
            bool bOkhost = false;
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 25, 200, 50), "La partie ne peut être créée ");
            bOkhost = GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2, 160, 20), new GUIContent("Ok", "vous devriez vérifier si le port " + base.networkPort + " est bien libre "));
            GUI.contentColor = Color.red;
            GUI.Label(new Rect(Screen.width / 2 - 120, Screen.height / 2 + 25, 300, 20), GUI.tooltip);
            if (bOkhost == true)
            {
                bPBCoStartHost = false;
            }
            GUI.contentColor = Color.white;
        }
    }

    /// <summary>
    /// Wired to ButtonSettingJoin. It resets the selection to quick match, fetches the list in the
    /// background, toggles the panel and clears MenuOptionScript.isPause.
    /// </summary>
    void PartieCustom()
    {       
        selectionGridInt = 0;
        StartCoroutine(ReceiveTableIp());  // Réupère la table des parties disponibles
        
        bIsCustomParty = !bIsCustomParty;
        bIsBouttonPosChanged = false;
        MenuOptionScript.isPause = false;
    }
    /// <summary>
    /// Wired to ButtonSettings. It flips MenuOptionScript.isPause and always closes the custom
    /// panel.
    /// </summary>
    void Option()
    {
        if (MenuOptionScript.isPause == true)
        {
            MenuOptionScript.isPause = false;
        }
        else
        {
            MenuOptionScript.isPause = true;
        }
        bIsCustomParty = false;
    }

    /// <summary>
    /// Update calls it on each return to level 1. It rewires the menu buttons and resets most state
    /// to the Awake values. If a match was played, it opens the rating form once.
    /// </summary>
    void SetupMenuSceneButtons()
    {
        GameObject.Find("ButtonStartHost").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonStartHost").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(JouerSeul));
        GameObject.Find("ButtonSettings").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonSettings").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(Option));
        GameObject.Find("ButtonSettingJoin").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonSettingJoin").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(PartieCustom));
        GameObject.Find("ButtonQuit").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonQuit").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(QuitToWindows));
        // Collected before the resets and used at the end. It finds every object carrying the
        // manager tag, this one included.
        GameObject[] goNet = GameObject.FindGameObjectsWithTag("NetworkManagerCustom");
        GameObject.Find("ButtonCreajeux").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        GameObject.Find("ButtonCreajeux").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityAction(lienCrea));

        textAdressARejoindre = "Rejoindre IP";
        bCreerParti = false; 
        bJouerSeul = false;
        textAdressARejoindre = "Rejoindre IP";
        selectionGridInt = 0;

        sTempsDeJeux = "00:00:00";
        // bCommentairePossible is set by SetupOtherSceneButtons. Clearing it here limits the
        // rating form to one showing per match.
        if (bCommentairePossible == true)
        {
            bNote = true;
            bCommentairePossible = false;  
        }
        
        iNote = 5;
        iNoteMax = 6;
        iNoteMin = 3;
        sNoteMoins = "Ce bouton est en beta merci de ne pas le toucher :)";
        bRemerciment = false;

        ServerDataIPURL = "http://www.gameserver.example/karneage/reciveinfo.php";
        iPort = 6666;
        id = WindowsIdentity.GetCurrent();
        ipAddress = "Rejoindre IP";
        bPlayerAjouter = false;

        bLevelinit = false;
        bTentativeConection = false;
        bIsBrutalExit = false;
        fTimeOutCo = 3.0f;
        fTimerConection = fTimeOutCo;
        iTentativNum = 0;

        bIsBouttonPosChanged = true;
        bIsCustomParty = false;

        bPasDePartie = false;
        bIsconnect = false;
        bIsJointPossible = false;
        iCount = 0;

        iOnLevelWasLoaded = -1;
        bOnwait = true;
        bBoutonDisconnectNonCharger = true;
        bPBCoStartHost = false;
        bPBConnection = false;
        bWaiting = false;
        bDeleteToDisconnect = false;
        setOtherScenebuttons = false;
        bBdDelete = false;
        bWrongCustomIP = false;

        sCommentaire = "Un petit commentaire...";
        sCommentaireZero = "\n\nMerci à vous d'avoir joué!\n Les travaux avancent bien.\n Une nouvelle version  \na la prochaine build, \nn'hésitez pas\n à nous la demander. :)";
        // Runs only when more than one tagged object exists. Any of them whose networkPort is 7777
        // is destroyed immediately.
        if (goNet.Length > 1)
        {
            for (int i = 0; i < goNet.Length; i++)
            {
                if (goNet[i].GetComponent<NetworkManagerCustom>().networkPort == 7777)
                {
                    DestroyImmediate(goNet[i]);
                }
            }
        }
    }

    /// <summary>
    /// NetworkInfo.bIsServer chooses the path. A host deletes its listing and stops hosting, and a
    /// client removes itself from the match and stops its client. After an abrupt quit, the
    /// disconnect log is sent first.
    /// </summary>
    public void DeleteTable() // Suppresion des parties dans BdD
    {
        if (bIsBrutalExit) 
        {
            StartCoroutine(LogDeco());
            bIsBrutalExit = false;
        }
        if (NetworkInfo.bIsServer)
        {
            StopCoroutine(SendDeleteTable());
            StartCoroutine(SendDeleteTable());
            base.StopHost();
        }
        else
        {
            StopCoroutine(SubPlayerTab(base.networkAddress,base.networkPort));
            StartCoroutine(SubPlayerTab(base.networkAddress, base.networkPort));
            base.StopClient();
        }
    }

    /// <summary>
    /// Deletes the listing for the address and port of the failed join attempt. Both values are
    /// read from networkAddress and networkPort when the coroutine starts.
    /// </summary>
    IEnumerator SendDeleteTableNonCo() // Envois vers BDD si annulation partie non connexion
    {
        string ServerDataIPURLDel = "http://www.gameserver.example/karneage/deleteTable.php";
        WWWForm form2 = new WWWForm();
        form2.AddField("port", base.networkPort);
        form2.AddField("ip", base.networkAddress);
        WWW w2 = new WWW(ServerDataIPURLDel, form2);
        yield return new WaitWhile(()=> !w2.isDone);
        if (!string.IsNullOrEmpty(w2.error))
        {
            bBdDelete = true;
        }
        else
        {
            string sReData2 = w2.text;
            bBdDelete = true;
        }
    }

    /// <summary>
    /// Deletes this host's listing using the listen port and local IP read when the coroutine
    /// starts. These locals shadow the fields of the same names, which are left unchanged.
    /// </summary>
    IEnumerator SendDeleteTable() // Stoppe la partie car on va sur un autre Menu
    {
        string ServerDataIPURLDel = "http://www.gameserver.example/karneage/deleteTable.php";
        int iPort = NetworkServer.listenPort;
        string sIPLocal = Network.player.ipAddress;                
        WWWForm form2 = new WWWForm();

        form2.AddField("port", iPort.ToString());
        form2.AddField("ip", sIPLocal);

        WWW w2 = new WWW(ServerDataIPURLDel, form2);
        yield return new WaitWhile(() => !w2.isDone);
        if (!string.IsNullOrEmpty(w2.error))
        {
            bBdDelete = true;
        }
        else
        {
            string sReData2 = w2.text;
            bBdDelete = true;
        }
    }

    /// <summary>
    /// Runs on every load of a level above 1. It records that a match happened, activates the first
    /// Canvas returned by FindObjectsOfTypeAll (a call that includes inactive objects), and wires
    /// the ButtonDisconnect-tagged object's Button to DeleteTable once per level.
    /// </summary>
    private void SetupOtherSceneButtons()
    {
        bCommentairePossible = true;
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfTypeAll(typeof(Canvas));
        Canvas cvCanvasMenu = (Canvas)objects[0];
        if (cvCanvasMenu && !setOtherScenebuttons)
        {
            cvCanvasMenu.gameObject.SetActive(true);           
        }

        GameObject pounet = GameObject.FindGameObjectWithTag("ButtonDisconnect");
        if (pounet && !setOtherScenebuttons)
        {
            setOtherScenebuttons = true;
            Button btDisconnect = pounet.GetComponentInChildren<Button>();
            if (btDisconnect)
            {
                btDisconnect.onClick.RemoveListener(DeleteTable);
                btDisconnect.onClick.AddListener(delegate () { DeleteTable(); });
            }
        }
    }
    
    /// <summary>
    /// Quitting anywhere other than level 1 counts as abrupt. DeleteTable then posts LogDeco before
    /// removing this player's listing or entry.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (Application.loadedLevel != 1)
        {
            bIsBrutalExit = true;
            DeleteTable();
        }
    }

    /// <summary>
    /// Wired to ButtonQuit. Application.Quit has no effect in the editor.
    /// </summary>
    private void QuitToWindows()
    {
        Application.Quit();
    }
}
