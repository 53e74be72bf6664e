/*
 * Moves the local player's GameObject onto the layer named New_Layer when it leaves this trigger.
 */
using Network_Scripts;
using UnityEngine;

public class NewLayer : MonoBehaviour
{
    public string New_Layer;

    void OnTriggerExit(Collider _hit)
    {
        Player_Network_Setup Player = _hit.GetComponent<Player_Network_Setup>();
        if (Player && Player.isLocalPlayer)
        {
            int layer = LayerMask.NameToLayer(New_Layer);
            // NameToLayer gives -1 for an unknown name, which leaves the layer unchanged.
            if (layer != -1 && New_Layer != string.Empty)
            {
                _hit.gameObject.layer = layer;
            }
        }
    }
}
