/*
 * Swaps the weapon model shown on a player across the network. A local TryEquipWeapon call sends
 * the new weapon to the server, which tells every client to clone it and put the clone in place of
 * the player's current weapon. Each client finds the player by GameObject name, so player names
 * must be unique in the scene.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ChangeWeapon : NetworkBehaviour {
    public GameObject LinkedWeapon;

	// Use this for initialization
	void Start () {

    }
    public void TryEquipWeapon(GameObject newweapon)
    {
        if (newweapon != null && LinkedWeapon!=newweapon)
        {
            CmdDisplayEquip(newweapon, gameObject.name);
        }
    }
    private void DisplayEquip(GameObject newweapon,string playername)
    {
        RpcEquipWeapon(newweapon,playername);
    }
    [Command]
    private void CmdDisplayEquip(GameObject newweapon, string playername)
    {
                DisplayEquip(newweapon, playername);
       
    }

    [ClientRpc]
    private void RpcEquipWeapon(GameObject newweapon,string playername)
    {
       
        GameObject player = GameObject.Find(playername);
        if (player)
        { 
            ChangeWeapon cw = player.GetComponent<ChangeWeapon>();
            if (cw)
            {

                // The clone is stripped of PickUpItem, and cw.LinkedWeapon must already be set,
                // because the clone joins its parent while keeping its own world position.
                newweapon = Instantiate(newweapon) as GameObject;
                PickUpItem pick = newweapon.GetComponent<PickUpItem>();
                Destroy(pick);
                newweapon.transform.parent = cw.LinkedWeapon.transform.parent;
                Renderer renderer = newweapon.GetComponent<Renderer>();
                if (renderer) // si plus utiliser render mais skinned mesh render
                {
                    Destroy(renderer);
                    SkinnedMeshRenderer smr = newweapon.AddComponent<SkinnedMeshRenderer>();
                    smr.sharedMesh = newweapon.GetComponent<MeshFilter>().sharedMesh;
                }

                Destroy(cw.LinkedWeapon);
                cw.LinkedWeapon = newweapon;
            }
        }
    }
}
