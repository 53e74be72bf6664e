/*
 * Runs a spinning spell: the server runs it and relays each update to clients, which spin the
 * caster, keep the spell on it and set the caster's attack value at fixed intervals until Duration
 * is reached. Targets that touch it bleed, and targets that stay in contact are also pushed
 * outward. The start sends an animation flag and asks for an effect spawned as a child of the
 * caster. The end clears the flag and destroys that effect.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SpellTourbilol : SpellsScript
{
    public float Duration;
    public float m_fAttackSpeed = 0.5f;
    float m_fLifeTime = 3;
    float m_fStrikeTime = 0.5f;

    float m_fAngle, m_fTiming;
    public float fTimer;

    CaracObjet m_pCaracTireur;

    Transform cible;

    LayerMask m_iIgnoreLayer;

    bool start = false;



    public GameObject spell_effect;

    GameObject _r;
    
    public override void EntityEnter(GameObject Target)
    {
        // Returns early for targets whose layer is in m_iIgnoreLayer, except when they share this
        // object's layer.
        if (((1 << Target.layer) & m_iIgnoreLayer) != 0 && Target.layer != gameObject.layer) return;

        var entity = Target.GetComponent<CaracObjet>();
        if (entity != null)
        {
            entity.saigner();
        }

    }

    public override void EntityStay(GameObject Target)
    {
        var entity = Target.GetComponent<CaracObjet>();
        if (entity != null)
        {
            var dir = entity.transform.position - transform.position;
            dir.Normalize();
            // Adds 5 units of speed away from the spell's centre on every stay callback, so the
            // push builds up while contact lasts; the target needs a Rigidbody.
            entity.GetComponent<Rigidbody>().velocity += dir * 5F;
            entity.saigner();
        }
    }

    public override void EntityExit(GameObject Target)
    { 
    }

    public override void SpellStart()
    {
        m_pTireur.GetComponent<PlayerSourceBehavior>().AllowPlay = true;
        m_pTireur.GetComponent<PlayerSourceBehavior>().Chrono = 0;
        m_pTireur.GetComponent<PlayerSourceBehavior>().ChoosingRandom = PlayerSourceBehavior.TypeOfRandom.Spell;
    }
   
    public override void SpellUpdate()
    {
        // The start flag makes RpcStart go out once, on the first server update, before the
        // per-frame RpcUpdate calls.
        if (!start)
        {
            RpcStart(m_pTireur.name);
            start = true;
        }
        RpcUpdate(m_pTireur.name);        
    }

    public override void SpellEnd()
    {
        RpcEnd(m_pTireur.name);
        Destroy(_r);
        NetworkServer.Destroy(_r);
    }

    [ClientRpc]
    public void RpcStart(string _playername)
    {
        // GameObject.Find returns the first object with that name, so the right caster is found
        // only if player names are distinct.
        GameObject _object = GameObject.Find(_playername);
        CaracObjet _caracobjet = _object.GetComponent<CaracObjet>();
        _object.GetComponent<Animator>().SetBool("Toubilol", true);
        CmdInstanciate(spell_effect, _object.transform.position, Quaternion.identity, _playername);
    }

    [ClientRpc]
    public void RpcUpdate(string _playername)
    {
        GameObject _object = GameObject.Find(_playername);
        CaracObjet _caracobjet = _object.GetComponent<CaracObjet>();
        // Each client that receives the RPC advances these timers by its own frame time.
        fTimer += Time.deltaTime;
        m_fLifeTime -= Time.deltaTime;
        m_fTiming -= Time.deltaTime;
        _caracobjet.m_pCollision2DSimul.UpdateCollisionSimul();
        _caracobjet.m_pCompoNavSimul.UpdateNav();
        // The angle falls by 18 radians per second, about 2.9 turns per second; looking at a
        // unit-circle point offset from the caster spins it about the vertical axis.
        m_fAngle -= Time.deltaTime * 18F;
        _object.transform.LookAt(new Vector3(Mathf.Cos(m_fAngle), 0, Mathf.Sin(m_fAngle)) + _object.transform.position);
        transform.position = _object.transform.position;

        if (m_fTiming <= 0.0F)
        {
            // Adding the interval instead of resetting the timer keeps the 0.5 s cadence when a
            // frame overshoots; for example, a timing of -0.1 becomes 0.4.
            m_fTiming += m_fStrikeTime;

            _caracobjet.m_fattack = m_fStrikeTime;
        }
        // Once fTimer reaches Duration, technique control is released, the navigation position is
        // reset, the animation flag is cleared and the spell ends through the base class.
        if (fTimer >= Duration)
        {
            _caracobjet.m_bTechniqueControl = false;
            _caracobjet.m_pCompoNavSimul.ResetPosition();
            _object.GetComponent<Animator>().SetBool("Toubilol", false);
            TriggerEndSpell();
        }
    }

    [ClientRpc]
    void RpcEnd(string _playername)
    {
        GameObject _object = GameObject.Find(_playername);
        _object.GetComponent<Animator>().SetBool("Toubilol", false);

    }

    [Command]
    public void CmdInstanciate(GameObject spell, Vector3 pos, Quaternion rot, string _playername)
    {
        GameObject _object = GameObject.Find(_playername);
        // The effect is placed at this spell's position rather than pos and turned -90 degrees
        // about x; as a child of the caster it follows the spin once it is spawned on clients.
        _r = Instantiate(spell, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0))) as GameObject;

        _r.transform.parent = _object.transform;

        NetworkServer.Spawn(_r);
    }
}
