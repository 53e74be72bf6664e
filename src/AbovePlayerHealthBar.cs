/*
 * Keeps a fill image 10 units above its player, without rotation, and fills it to that player's
 * current health over maximum health.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbovePlayerHealthBar : MonoBehaviour
{
    public Transform Player;

    Transform myText;

    // Use this for initialization
    void Start()
    {
        myText = transform.FindChild("Player Health Text");

        // The player is taken as the grandparent, so the image must sit two levels below the
        // object that carries CaracObjet.
        Player = transform.parent.parent;
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<RectTransform>().position = new Vector3(Player.position.x, Player.position.y + 10, Player.position.z);
        GetComponent<RectTransform>().rotation = Quaternion.identity;
        GetComponent<Image>().fillAmount = (float)Player.GetComponent<CaracObjet>().m_fVie / (float)Player.GetComponent<CaracObjet>().m_fVieMax;

    }
}
