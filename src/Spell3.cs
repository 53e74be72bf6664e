using UnityEngine;
using UnityEngine.Networking;

public class Spell3 : SpellsScript
{
    public float Duration = 0.0f;
    public int Damages = 0;
    public string DealsDamagesOn;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Duration -= Time.deltaTime;
        if (Duration <= 0)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerStay(Collider _col)
    {
        if (_col.tag == DealsDamagesOn)
        {
        }
    }
}
