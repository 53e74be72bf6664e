using UnityEngine;

/// <summary>
/// Lever that a player pulls by walking into its trigger. It stays activated; Chains polls it.
/// </summary>
public class Levier : MonoBehaviour
{
    public bool Activated = false;

    void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "Player")
        {
            Activated = true;
        }
    }
}
