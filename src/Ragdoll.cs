using UnityEngine;

/// <summary>
/// Turns a character into a ragdoll once it is dead: its Animator stops and the rigidbodies of its
/// bones fall freely. RagdollOn tells the other scripts (the hover outline of MovePlayerScript)
/// that the character is down.
/// </summary>
public class Ragdoll : MonoBehaviour
{
    public bool RagdollOn = false;

    private CaracObjet m_pCarac;

    void Start()
    {
        m_pCarac = GetComponent<CaracObjet>();
    }

    void Update()
    {
        // Dead as UpdateCarac counts it: no health left.
        if (!RagdollOn && m_pCarac.m_fVie <= 0)
        {
            RagdollOn = true;
            GetComponent<Animator>().enabled = false;
            // The bones are the children; the character's own body keeps its settings.
            foreach (Rigidbody Os in GetComponentsInChildren<Rigidbody>())
            {
                if (Os.gameObject != gameObject)
                {
                    Os.isKinematic = false;
                }
            }
        }
    }
}
