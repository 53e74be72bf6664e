/*
 * Watches the shared static Compteur every frame and, the first time it is zero or below, logs the
 * end and adds an EndLevel component to the main camera. Start sets Compteur to 4.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;					//cette librairie sert au HUD
using UnityEngine.Networking.Types;






public class LancementFin : MonoBehaviour
{
    public static int Compteur;

    private bool alreadydead;
    private bool IsEnded;

    public int eye;

    private void Start()
    {
        IsEnded = false;
        Compteur = 4;
    }

    private void Update()
    {
        eye = Compteur;
        // IsEnded makes this fire only once; without it, a new EndLevel would be added every
        // frame.
        if (Compteur <= 0 && !IsEnded)
        {
            IsEnded = true;
            Debug.Log("It's over !");
            Camera.main.gameObject.AddComponent<EndLevel>();
        }
    }
}
