/*
 * Each frame, sizes a bar under its parent character to that character's health fraction and turns
 * it toward the main camera.
 */
using UnityEngine;

public class AboveCharHealthBar : MonoBehaviour
{
    Vector3 WantedPos;

    public Transform Target;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Target = transform.parent;
        CaracObjet temp = Target.GetComponent<CaracObjet>();

        if (temp != null)
        {
            float Vie = 0;
            if (temp.m_fVieMax > 0)
            {
                Vie = (float)temp.m_fVie / (float)temp.m_fVieMax;
            }
            // Full health gives an x scale of 10; for example 30 of 60 health gives 0.5 × 10 = 5,
            // and z is flattened to 0.
            transform.localScale = new Vector3(Vie*10, 2, 0);

            transform.LookAt(transform.position - Camera.main.transform.forward);
        }
    }
}
