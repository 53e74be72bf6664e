using UnityEngine;

/// <summary>
/// Options window, opened and closed by the menu's Settings button (NetworkManagerCustom.Option).
/// While it is open (isPause) the player's clicks are ignored by MovePlayerScript. It chooses the
/// mouse scheme of MovePlayerScript: one button that walks and attacks, or one button each, and
/// which mouse button does what.
/// </summary>
public class MenuOptionScript : MonoBehaviour
{
    public static bool isPause = false;

    void OnGUI()
    {
        if (isPause == true)
        {
            bool bUnBouton = false;
            bool bDeuxBoutons = false;
            bool bNormaux = false;
            bool bInverses = false;
            bool bFermer = false;

            // Bouton de déplacement et bouton d'attaque, comme MovePlayerScript les lit
            string sDeplacement = MovePlayerScript.ButtonInversed ? "gauche" : "droit";
            string sAttaque = MovePlayerScript.ButtonInversed ? "droit" : "gauche";
            string sCommandes;
            if (MovePlayerScript.OneButton == true)
            {
                sCommandes = "Clic " + sDeplacement + " : déplacement et attaque";
            }
            else
            {
                sCommandes = "Clic " + sDeplacement + " : déplacement\nClic " + sAttaque + " : attaque";
            }

            GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 125, 300, 250), "Options");
            GUI.Label(new Rect(Screen.width / 2 - 130, Screen.height / 2 - 95, 260, 40), sCommandes);
            bUnBouton = GUI.Button(new Rect(Screen.width / 2 - 130, Screen.height / 2 - 45, 125, 20), "Un bouton");
            bDeuxBoutons = GUI.Button(new Rect(Screen.width / 2 + 5, Screen.height / 2 - 45, 125, 20), "Deux boutons");
            bNormaux = GUI.Button(new Rect(Screen.width / 2 - 130, Screen.height / 2 - 10, 125, 20), "Boutons normaux");
            bInverses = GUI.Button(new Rect(Screen.width / 2 + 5, Screen.height / 2 - 10, 125, 20), "Boutons inversés");
            bFermer = GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2 + 90, 160, 20), "Fermer");

            if (bUnBouton == true)
            {
                MovePlayerScript.OneButton = true;
            }
            else if (bDeuxBoutons == true)
            {
                MovePlayerScript.OneButton = false;
            }
            else if (bNormaux == true)
            {
                MovePlayerScript.ButtonInversed = false;
            }
            else if (bInverses == true)
            {
                MovePlayerScript.ButtonInversed = true;
            }
            else if (bFermer == true)
            {
                isPause = false;
            }
        }
    }
}
