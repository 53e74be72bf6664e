using UnityEngine;

/// <summary>
/// Removes this object once its child animator's current state finishes.
/// </summary>
public class FeedBackDestinationScript : MonoBehaviour
{
    private Animator Anim;
    // Use this for initialization
    private void Start()
    {
        Anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        // normalizedTime reaches 1 at the end of one clip pass on layer 0.
        if (Anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            DestroyObject(gameObject);
        }
    }
}
