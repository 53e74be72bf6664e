using UnityEngine;
using UnityEngine.Networking;

public class SpellPlayer : NetworkBehaviour
{
    #region Members
    //Cursor for spell
    public Transform MOUSE;

    public GameObject MOUSEPrefab;

    // hit.point of mouse.
    [HideInInspector]
    public RaycastHit hit;

    private SpellContainer container;
    private bool instantiated;

    //cooldown for the skills
    public float[] m_fCooldown;

    public LineRenderer linerend;

    // Range circle spell
    private float Radius;
    private int size;
    static int SpellIndex = 0;

    
    [HideInInspector]
    public bool[] isInRange = new bool[4];
    [HideInInspector]
    public bool[] spelllaunched = new bool[4];

    // Verif key pressed
    public bool isClicking;

    private float Theta;

    // Réglage de l'apparence circulaire de la range du spell
    private float thetascale = 0.01f;


    // Spell timer 
    public float Timersort;

    // Get the key for the spells
    public KeyCode[] SpellInput = new KeyCode[]
    {
        KeyCode.Alpha1,
        KeyCode.Alpha2,
        KeyCode.Alpha3,
        KeyCode.Alpha4
    };

    #endregion

    #region Methode
    // Use this for initialization
    void Start()
    {
        if (isLocalPlayer)
        {
            // Get spell container.
            container = gameObject.GetComponent<SpellContainer>();

            // Get the range's component.
            linerend = transform.GetComponent<LineRenderer>();
            linerend.enabled = false;

            // Set spell bool to false.
            spelllaunched[0] = false;
            spelllaunched[1] = false;
            spelllaunched[2] = false;
            spelllaunched[3] = false;

            // Set the cooldown array size.
            m_fCooldown = new float[4];

            Timersort = 0.0f;
            isClicking = false;

            instantiated = false;

            // Add the mouse prefab (Cube in the scene)
            GameObject mouseInstance = Instantiate(MOUSEPrefab);
            MOUSE = mouseInstance.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isLocalPlayer)
        {

            if (Input.GetMouseButtonDown(0))
            {
                GetComponent<CaracObjet>().m_bCanalisation = true;
            }


            //Player's NavMeshSimul is gotten in case we want to check the pos the NavMeshAgent will be
            GetComponent<CaracObjet>().m_pCompoNavSimul = GetComponent<MovePlayerScript>().m_NavSimul;

            linerend.SetColors(Color.blue, Color.blue);
            linerend.SetWidth(0.4f, 0.4f);

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            for (var refresh = 0; refresh < m_fCooldown.Length; ++refresh)
            {
                m_fCooldown[refresh] -= Time.deltaTime;
            }

            // create a collider who take point from mouse position.
            if (Physics.Raycast(ray, out hit, 1000, 1))
            {
                MOUSE.position = hit.point;
                /// Set dist between hitpoint and player
                if (!GetComponent<CaracObjet>().m_bTechniqueControl)
                {
                    for(int i = 0; i < SpellInput.Length; ++i)
                    {
                        //When the player press 1, 2, 3 or 4, spelllaunch = 1 so the player can see the spell preview.
                        if (Input.GetKeyDown(SpellInput[i]) && linerend.enabled == false)
                        {
                            spelllaunched[i] = true;
                            linerend.enabled = true;
                            Theta = 0;
                            size = (int)((1.0f / thetascale) + 1.0f);
                            linerend.SetVertexCount(size);
                        }
                        // verif si affichage de la preview
                        if (linerend.enabled == true && spelllaunched[i] == true)
                        {

                            for (int j = 0; j < size; ++j)
                            {
                                Theta += (2.0f * Mathf.PI) * thetascale;
                                linerend.SetPosition(j, new Vector3(transform.position.x + (container.spells[i].m_fRange * Mathf.Cos(Theta)),
                                                                 transform.position.y,
                                                                 transform.position.z + (container.spells[i].m_fRange * Mathf.Sin(Theta))));
                            }
                        }

                        // In range while the aimed point needs no clamp
                        isInRange[i] = spelllaunched[i] && ClampPostion(hit.point, transform.position, container.spells[i].minRange, container.spells[i].m_fRange) == hit.point;

                        if (Input.GetKeyUp(SpellInput[i]) == true)
                        {
                            if (m_fCooldown[i] <= 0.0f)
                            {
                                MOUSE.position = ClampPostion(hit.point, transform.position, container.spells[i].minRange, container.spells[i].m_fRange);
                                hit.point = ClampPostion(hit.point, transform.position, container.spells[i].minRange, container.spells[i].m_fRange);

                                SpellIndex++;

                                //Use our new CommandFunction
                                CmdInstanciateSpell(container.spells[i].name, gameObject, MOUSEPrefab, hit.point, Quaternion.Euler(new Vector3(-90, 0, 0)));
                                m_fCooldown[i] = container.spells[i].spellStat.CoolDown;
                            }
                            spelllaunched[i] = false;
                            linerend.enabled = false;
                        }
                    }
                }
            }
        }
    }

    Vector3 ClampPostion(Vector3 Actual, Vector3 Refpos, float min, float max)
    {
        Vector3 direction = Actual - Refpos;
        float distance = direction.magnitude;

        if (distance < min)
        {
            return Refpos + direction.normalized * min;
        }
        else if (distance > max)
        {
            return Refpos + direction.normalized * max;
        }
        else
            return Actual;
    }

    void OnDrawGizmos()
    {
        if (isLocalPlayer)
        {
            // Draw sphere around the hit point.
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(hit.point, 5.0f);
        }
    }

    void CoolDownManager()
    {
        for (int i = 0; i < m_fCooldown.Length; i++)
        {
            if (m_fCooldown[i] > 0.0f)
                m_fCooldown[i] -= Time.deltaTime;
        }
    }

    [Command]
    public void CmdInstanciateSpell(string name, GameObject Shooter, GameObject Target, Vector3 pos, Quaternion rot)
    {
        // copy all script from prefab
        SpellObject Clone = CreateSpellDatabase.GetSpell(name);
        if (Clone == null)
            return;
        if (Clone.Prefab == null)
            return;

        GameObject spellInstance = Instantiate(Clone.Prefab, pos, rot) as GameObject;
        if (spellInstance == null)
            return;

        SpellsScript spell = spellInstance.GetComponent<SpellsScript>();
        if (spell)
            spell.Init(Shooter, Target, Clone);

        NetworkServer.Spawn(spellInstance);
    }

    [Command]
    public void CmdInstanciateSpellObj(SpellObject Sobj, GameObject Shooter, GameObject Target, Vector3 pos, Quaternion rot)
    {
        // copy all script from Object
        if (Sobj == null)
            return;
        if (Sobj.Prefab == null)
            return;

        GameObject spellInstance = Instantiate(Sobj.Prefab, pos, rot) as GameObject;
        if (spellInstance == null)
            return;

        SpellsScript spell = spellInstance.GetComponent<SpellsScript>();
        if (spell)
            spell.Init(Shooter, Target, Sobj);

        NetworkServer.Spawn(spellInstance);
    }
   
    #endregion
}
