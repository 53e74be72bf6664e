using UnityEngine;
using UnityEngine.Networking;

public class DestructibleObject : NetworkBehaviour
{
    public GameObject prefab;
    /// <summary>
    /// Guards against spawning a second chest in the frames before the destroy completes.
    /// </summary>
    bool haspop;

    void Update()
    {
        if (isServer)
        {
            // Only the server spawns the chest; this needs a CaracObjet component on the same
            // object.
            if (!haspop && GetComponent<CaracObjet>().m_fVie <= 0)
            {
                GameObject chest = Instantiate(prefab);
                // The chest copies the object's full transform and parent so it appears exactly in
                // its place; it takes the parent first, so its local scale is the object's.
                chest.transform.parent = transform.parent;
                chest.transform.position = transform.position;
                chest.transform.rotation = transform.rotation;
                chest.transform.localScale = transform.localScale;

                // The chest is spawned before the object is destroyed, so every client receives
                // it.
                NetworkServer.Spawn(chest);
                haspop = true;
                NetworkServer.Destroy(gameObject);
            }
        }
    }
}
