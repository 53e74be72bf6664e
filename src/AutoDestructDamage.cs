using UnityEngine;
using UnityEngine.Networking;

public class AutoDestructDamage : NetworkBehaviour
{
    float current;
    float timer =1;

    // Use this for initialization
    void Start()
    {
        // With a particle system, the object lives as long as its duration; otherwise it lives one
        // second.
        ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
        if (ps)
        {
            timer = ps.duration;
        }
    }

    // Update is called once per frame
    void Update()
    {
        current += Time.deltaTime;
        // Each instance destroys itself locally; no network call is made here.
        if (current > timer)
        {
            Destroy(gameObject);
        }
    }
}
