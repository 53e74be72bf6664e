/*
 * Decrements the shared LancementFin boss counter, and logs it, once: the first frame in which
 * this object's CaracObjet life is at or below zero.
 */
using UnityEngine;
using System.Timers;
using UnityEngine.UI;
public class CompteurBoss : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<CaracObjet>().m_fVie <= 0)
        {
            Debug.Log("un de moins, reste : " + LancementFin.Compteur);
            LancementFin.Compteur--;
            enabled = false;
        }



    }
}
