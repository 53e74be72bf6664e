/*
 * Makes the caster go to the nearest creator of the CanaliseChaman type and channel beside it.
 * While it channels, that creator's maximum creation count rises at intervals, and effects show on
 * the creator and on each hand. SpellStart puts the caster under technique control with the
 * canalisation flag set, finds the creator and spawns the effects. SpellUpdate switches between
 * walking toward the creator and channelling. SpellEnd clears the caster's flags and destroys the
 * effects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class spellCanalSpawner : SpellsScript {
    public float m_fCanalisationTime = 10f;


    float m_fTiming;
    CaracObjet m_pCaracTireur;
    Animator m_pAnimator;
    Creator m_pCreator;
    GameObject m_pEffetSurPuit;
    GameObject[] m_pEffetSurMain;
    public GameObject m_ModelEffetSurPuit;
    public GameObject m_ModelEffetSurMain;

    int m_iPhase;
    int m_iHashRandTakeDamage;
    int m_iHashRandAttack;



    public override void EntityEnter(GameObject _Target)
    {

    }

    public override void EntityStay(GameObject _Target)
    {
    }

    public override void EntityExit(GameObject _Target)
    {

    }

    public override void SpellStart()
    {
        m_pCaracTireur = m_pTireur.GetComponent<CaracObjet>();
        m_pCaracTireur.m_pCompoNavSimul.setDestination(transform.position);
        m_pCaracTireur.m_bUseNav = true;
        m_pCaracTireur.m_pCompoNavSimul.ResetPosition();
        m_pCaracTireur.m_bTechniqueControl = true;
        m_pCaracTireur.m_bCanalisation = true;
        m_pAnimator = m_pTireur.GetComponent<Animator>();
        m_iHashRandTakeDamage = Animator.StringToHash("RandTakeDamages");
        m_iHashRandAttack = Animator.StringToHash("RandAttack");
        transform.position = m_pTireur.transform.position;


        // If no creator is found, m_pCreator stays null and the first SpellUpdate ends the spell.
        m_pCreator = EnemyManager1.getNearCreator(m_pTireur.transform.position, Creator.CreaType.CanaliseChaman);

        if (m_pCreator != null)
        {
            m_pEffetSurPuit = (GameObject)MonoBehaviour.Instantiate(m_ModelEffetSurPuit, m_pCreator.transform.position, Quaternion.Euler(-90, 0, 0));
            NetworkServer.Spawn(m_pEffetSurPuit);
            m_fTiming = m_pCreator.m_fTimeBetweenCreation;



        }

        // There is one effect per hand. It is placed at the hand first and then parented to it, so
        // it follows the hand's movement.
        m_pEffetSurMain = new GameObject[m_pCaracTireur.m_pMain.Length];
        for (int i = 0; i < m_pCaracTireur.m_pMain.Length; i++)
        {
            m_pEffetSurMain[i] = (GameObject)MonoBehaviour.Instantiate(m_ModelEffetSurMain);
            m_pEffetSurMain[i].transform.position = m_pCaracTireur.m_pMain[i].transform.position;
            m_pEffetSurMain[i].transform.SetParent(m_pCaracTireur.m_pMain[i]);
            NetworkServer.Spawn(m_pEffetSurMain[i]);
        }
    }

    public override void SpellUpdate()
    {
        
        // Any of these ends the channel: the caster is gone, its canalisation flag is cleared,
        // there is no creator, the channel time is used up, RandTakeDamages is zero or more, or
        // life is zero or less.
        if (m_pTireur == null || m_pCaracTireur.m_bCanalisation != true || m_pCreator == null || m_fCanalisationTime <= 0 || m_pAnimator.GetInteger(m_iHashRandTakeDamage) >= 0 || m_pCaracTireur.m_fVie <= 0)
        {
            
            TriggerEndSpell();
            return;
        }

        switch (m_iPhase)
        {
            case 0:
                // In phase 0 the creation timer refills every frame, so a full interval starts
                // over each time the caster arrives.
                m_fTiming = m_pCreator.m_fTimeBetweenCreation;
                m_pCaracTireur.m_pCompoNavSimul.setDestination(m_pCreator.transform.position);
                m_pCaracTireur.m_pCollision2DSimul.UpdateCollisionSimul();
                m_pCaracTireur.m_pCompoNavSimul.UpdateNav();
                
                m_pAnimator.SetInteger(m_iHashRandAttack, -1);

                // Squared distances are compared: 49 is 7 squared. Phase 1 only goes back above
                // 50, and that gap keeps the phase from flipping every frame at the edge.
                if ((m_pTireur.transform.position - m_pCreator.transform.position).sqrMagnitude < 49)
                    m_iPhase = 1;
                break;
            case 1:
                

                // The channel time only runs down in phase 1, so time spent walking back does not
                // use it up.
                m_fCanalisationTime -= Time.deltaTime;
                m_pCaracTireur.m_pCollision2DSimul.UpdateCollisionSimul();
                // Resetting the nav position each frame holds the caster in place while it turns
                // to face the creator.
                m_pCaracTireur.m_pCompoNavSimul.ResetPosition();
                m_pTireur.transform.LookAt(m_pCreator.transform.position);
                m_fTiming -= Time.deltaTime;
                m_pAnimator.SetInteger(m_iHashRandAttack, 0);
                if (m_fTiming <= 0)
                {
                    // The interval is added rather than assigned, so extra time carries over. With
                    // an interval of 5 and a timer at -0.02, the next tick is due in 4.98 seconds.
                    // Each tick raises the creator's maximum by one through its Network-prefixed
                    // setter.
                    m_fTiming += m_pCreator.m_fTimeBetweenCreation;
                    m_pCreator.Networkm_iMaxCreation = m_pCreator.m_iMaxCreation + 1;
                }


                if ((m_pTireur.transform.position - m_pCreator.transform.position).sqrMagnitude > 50)
                    m_iPhase = 0;
                break;
        }
    }
    public override void SpellEnd()
    {
        if (m_pCaracTireur != null)
        {
            m_pAnimator.SetInteger(m_iHashRandAttack, -1);
            m_pCaracTireur.m_bTechniqueControl = false;
            m_pCaracTireur.m_pCollision2DSimul.resetPos();
            m_pCaracTireur.m_bCanalisation = false;
        }

        // Only the first hand effect is tested before all of them are destroyed, from last to
        // first.
        if (m_pEffetSurMain[0] != null)
        {
            for (int i = m_pEffetSurMain.Length - 1; i >= 0; i--)
            {
                DestroyObject(m_pEffetSurMain[i]);
            }
        }

        DestroyObject(m_pEffetSurPuit);
    }

    private void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool changed = false;
        bool baseWriterResult = base.OnSerialize(writer, forceAll);
        changed = changed || baseWriterResult;
        return changed;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
