/*
 * Networked spell script: touching a target that has a CaracObjet calls its saigner, and client
 * RPCs find a player by its GameObject name to shift or aim it. RpcChargeLookat works out a stop
 * point and a horizontal speed on each client, turns the player along that heading, and passes
 * both to the server through CmdSetDestination. CmdSetDestination then sets that speed on this
 * object's Rigidbody.
 */
using UnityEngine;
using UnityEngine.Networking;

public class spellchargejump : SpellsScript
{
    private Rigidbody m_RigidBody;
    private float m_fTiming;

    float m_fAncienHauteur;
    int m_iSolLayer;


    private float m_fLifeTime = 2.0f;
    private float m_fHauteur = 2.0f;

    public GameObject m_poussiere;

    Vector3 m_Hauteur;
    Vector3 m_Destination;
    Vector3 m_JumpDestination;
    Vector3 m_ValidePos;
    Vector3 m_Velocity;
    RaycastHit m_Hit;
    bool first;

    public override void EntityEnter(GameObject Target)
    {
        CaracObjet Enemie = Target.GetComponent<CaracObjet>();
        if (Enemie != null)
        {
            Enemie.saigner();
        }
    }

    public override void EntityStay(GameObject Target)
    {
    }

    public override void EntityExit(GameObject Target)
    {
    }


    public override void SpellStart()
    {
    }

    public override void SpellUpdate()
    {
    }

    public override void SpellEnd()
    {
    }

    [ClientRpc]
    public void RpcChargeMove(string _playername)
    {
        GameObject targetplayer = GameObject.Find(_playername);
    }
    [ClientRpc]
    public void RpcChargeMoveDelta(Vector3 DeltaPos, string _playername)
    {
        GameObject targetplayer = GameObject.Find(_playername);
        // Adds to the position each client already has, so the move is relative.
        targetplayer.transform.position += DeltaPos;
    }


    [ClientRpc]
    public void RpcChargeLookat(Vector3 rb, string _playername, Vector3 _transform_position)
    {
        GameObject playertargetrotate = GameObject.Find(_playername);
        Vector3 Direction;
        Vector3 JumpDestination;
        Vector3 obtentionpos = _transform_position;

        Direction = (_transform_position - playertargetrotate.transform.position);
        // Shortens the offset by 8 units: a target 20 away gives 12, while a target 5 away gives
        // -3, which points behind the player.
        Direction = Direction - (Direction.normalized * 8);
        JumpDestination = Direction + playertargetrotate.transform.position;

        Direction.y = 0;
        Direction.Normalize();
        // Flattening before normalizing makes the speed 32 units per second horizontally, whatever
        // the height gap.
        m_Velocity = rb = Direction * 32;

        m_ValidePos = _transform_position = playertargetrotate.transform.position;
        playertargetrotate.GetComponent<CaracObjet>().m_bTechniqueControl = true;
        playertargetrotate.transform.LookAt(_transform_position + Direction);

        // The shortened point goes in as _Destination and the original target as _JumpDestination.
        CmdSetDestination(JumpDestination, obtentionpos, rb, _transform_position + Direction);
    }
    [Command]
    public void CmdSetDestination(Vector3 _Destination, Vector3 _JumpDestination, Vector3 _rb_velocity, Vector3 _lookat)
    {
        m_RigidBody = GetComponent<Rigidbody>();
        m_RigidBody.velocity = _rb_velocity;
        m_Destination = _Destination;
        m_JumpDestination = _JumpDestination;
    }

    [Command]
    public void CmdInstanciate(GameObject spell, Vector3 pos, Quaternion rot)
    {
        // Spawns at this object's position turned -90 degrees about x; NetworkServer.Spawn makes
        // the copy exist on clients too.
        GameObject go = Instantiate(spell, transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
        NetworkServer.Spawn(go);
    }

    public void Instanciate(GameObject spell, Vector3 pos, Quaternion rot)
    {
        GameObject go = Instantiate(spell, transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
        NetworkServer.Spawn(go);
    }

}
