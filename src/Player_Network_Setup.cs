/*
 * Network set-up of a player object. Every copy, on every client, is named after its network id,
 * so the ClientRpc methods that receive a player's name find the same player with GameObject.Find.
 * The copy owned by this side becomes PlayerLocal and becomes the target of the main camera's CameraPattern
 * (and of its CameraManager where there is one); the local player's compass points at the other player.
 */
using UnityEngine;
using UnityEngine.Networking;

// The camera trigger scripts import this namespace for the player's network scripts; the scripts
// themselves are declared in the global namespace, where the HUD finds them too.
namespace Network_Scripts
{
}

public class Player_Network_Setup : NetworkBehaviour
{
    // Le joueur de ce poste, lu par le HUD
    public static GameObject PlayerLocal;

    void Start()
    {
        // netId is the same on the server and on every client, so the name is too.
        gameObject.name = "Player" + netId;

        if (isLocalPlayer)
        {
            PlayerLocal = gameObject;
            Camera.main.GetComponent<CameraPattern>().SetTarget(transform);
            // ou le CameraManager, quand le niveau le met sur la caméra principale
            CameraManager pCameraManager = Camera.main.GetComponent<CameraManager>();
            if (pCameraManager != null)
                pCameraManager.SetTarget(transform);
        }
        // La boussole du joueur local montre l'autre joueur, arrivé avant ou après lui
        foreach (GameObject pJoueur in GameObject.FindGameObjectsWithTag("Player"))
        {
            if (PlayerLocal != null && pJoueur != PlayerLocal && (isLocalPlayer || pJoueur == gameObject))
            {
                Compass pBoussole = PlayerLocal.GetComponentInChildren<Compass>();
                pBoussole.setTarget(pJoueur.transform);
                pBoussole.enabled = true;
            }
        }
    }
}
