using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen health bar showing the target's health as text and fill.
/// </summary>
public class FixedPlayerHealthBar : MonoBehaviour
{
    public Transform Target;

    Transform myText;

    // Use this for initialization
    void Start()
    {
        myText = transform.FindChild("Player Health Text");
    }

    // Update is called once per frame
    void Update()
    {
        //if the object "text" has a component "Text" wa regularly update it; 
        if (myText.GetComponent<Text>() != null && Target != null)
        {
            myText.GetComponent<Text>().text = "" + Target.GetComponent<CaracObjet>().m_fVie + " / " + Target.GetComponent<CaracObjet>().m_fVieMax;
            // Fill is health over max health, so 50 of 200 gives 0.25.
            GetComponent<Image>().fillAmount = (float)Target.GetComponent<CaracObjet>().m_fVie / (float)Target.GetComponent<CaracObjet>().m_fVieMax;
        }
    }
}
