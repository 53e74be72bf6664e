using UnityEngine;

/// <summary>
/// Arrow that sits on Player and points at the other player.
/// </summary>
public class Compass : MonoBehaviour
{

    Transform Target;
    public Transform Player;

    public Compass(Transform _OtherPlayer)
    {
        Target = _OtherPlayer;
    }

    void Awake()
    {
        //find the number of player in the game
        int count = GameObject.FindGameObjectsWithTag("Player").Length;

        //don't display the compass in this case
        if (count <= 1)
        {
            this.enabled = false;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (Target != null)
        {
            transform.LookAt(Target);
            transform.position = Player.position;
        }
        else
        {
            // Removes only this component once the target is gone.
            Destroy(this);
        }
    }

    public void setTarget(Transform _Target)
    {
        Target = _Target;
    }
}
