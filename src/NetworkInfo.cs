/*
 * What this side is in the current game, read by NetworkManagerCustom.DeleteTable to know whether
 * leaving stops a host or a client. The local player's copy sets it when it starts.
 */
using UnityEngine.Networking;

public class NetworkInfo : NetworkBehaviour
{
    // Vrai quand ce poste heberge la partie (serveur et client local), faux quand il l'a rejointe
    public static bool bIsServer;

    void Start()
    {
        if (isLocalPlayer)
            bIsServer = isServer;
    }
}
