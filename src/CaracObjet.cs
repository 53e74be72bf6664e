/*
 * Holds a networked character's stats and per-frame bookkeeping. On the server, the health,
 * max-health and move-speed getters read the RPGStatCollection on the same GameObject and write
 * the results into synced fields. OnSerialize sends those fields to clients and OnDeserialize
 * applies them, and clients read the synced copies instead of the stats. initCarac must run before
 * UpdateCarac and UpdateCaracPlayer, because it creates the navigation helper and the 2D collision
 * proxy they use. UpdateCarac keeps the object filed under its grid cell in the enemy manager and
 * removes it once health reaches zero.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CaracObjet : NetworkBehaviour
{
	/// <summary>
	/// Replicated copies of health, max health and move speed. On the server they are set through
	/// the Network* properties, which mark dirty bits 1, 2 and 4.
	/// </summary>
	[SyncVar]
	int clientHealth;
	[SyncVar]
	int clientHealthMax;
	[SyncVar]
	float clientMouvSpeed;
	[HideInInspector]
	public float m_fattack = 0.0f;
	public bool m_bNotInterruptable = false;
	public Transform[] m_pMain;
	[HideInInspector]
	public int m_iTourFrame = 0;
	[HideInInspector]
	public float m_fAlerte = 0.0f;
	public CaracObjet m_Attaquant = null;
	[HideInInspector]
	public bool m_bCanalisation = false;
	[HideInInspector]
	public bool m_bChargement = false;
	public GameObject m_Sang = null;
	[HideInInspector]
	public float m_fBloodTime = 0.0f;
	public bool m_bTechniqueControl = false;
	[HideInInspector]
	public int m_cOnDelete = 0;
	[HideInInspector]
	public bool m_bUseNav;
	[HideInInspector]
	public CaracObjet m_pIANext;
	[HideInInspector]
	public CaracObjet m_pIABefore;
	[HideInInspector]
	public int m_iIndex;       //la case ou il est dans listFound
	[HideInInspector]
	public float m_fXbalise;
	[HideInInspector]
	public float m_fZbalise;
	/// <summary>
	/// Grid cell indices that UpdateCarac compares with the current cell to decide whether to
	/// re-file the object with the manager.
	/// </summary>
	[HideInInspector]
	public int m_iXbalise;
	[HideInInspector]
	public int m_iZbalise;
	[HideInInspector]
	public EnemyManager1 m_pManager;
	[HideInInspector]
	public NavSimul m_pCompoNavSimul;
	[HideInInspector]
	public Collision2DSimul m_pCollision2DSimul;
	private RPGStatCollection collec;
	public GameObject m_pNavigator;//prefab du navMesh pour le spawn
	[HideInInspector]
	public SphereCollider m_SphereCollider;
	[HideInInspector]
	public CaracObjet m_CaracObjet;
	[HideInInspector]
	public NavMeshAgent m_pCompoNavMeshAgent;
	public int Gold = 0;
	public float m_fTaille = 0.5f;
	public float m_fMasse2DCollid = 1.0f;
	/// <summary>
	/// Set to true by the Update of any instance running on the server; nothing here sets it back.
	/// </summary>
	public static bool is_server = false;
	

	//Stats : Health, speed, Life...
	public int m_fVie
	{

		// On the server, reads current Health from the stat collection and pushes it into the
		// synced field so clients receive it. With no collection or no Health vital it syncs 0.
		// Clients return the last replicated value.
		get
		{
			if (isServer)
			{
				// Unity's bool conversion is false for a missing or destroyed component.
				if(collec)
				{
					RPGVital _health = collec.GetStat<RPGVital>(RPGStatType.Health);
					if (_health != null)
					{
						NetworkclientHealth = _health.StatCurrentValue;
						return NetworkclientHealth;
					}
		
				}
				NetworkclientHealth = 0;
				return NetworkclientHealth;
			}
			

			return clientHealth;
		}

	}

	/// <summary>
	/// Adds delta to Health's current value and does nothing if the collection or vital is absent.
	/// The synced copy only changes the next time m_fVie is read on the server.
	/// </summary>
	public void ChangeLife(int delta)
	{//change RPGStat_current_value
		if (collec)
		{
			RPGVital _health = collec.GetStat<RPGVital>(RPGStatType.Health);
			if (_health != null)
			{
				_health.StatCurrentValue += delta;
			}

		}
		
	}

	/// <summary>
	/// After this, the next server UpdateCarac sees m_fVie &lt;= 0 and removes the object.
	/// </summary>
	public void Kill()
	{
		if (collec)
		{
			RPGVital _health = collec.GetStat<RPGVital>(RPGStatType.Health);
			if (_health != null)
			{
				_health.StatCurrentValue = 0;
			}
		}
	}

	public void SetMaxHealth() //CurrentValue = MaxValue
	{
		if (collec)
		{
			RPGVital _health = collec.GetStat<RPGVital>(RPGStatType.Health);
			if (_health != null)
			{
				_health.SetCurrentValueToMax();
				return;
			}
		}
	}

	public int m_fVieMax 
	{
		// Max health is the Health vital's StatValue, its total after modifiers. It is synced the
		// same way as m_fVie.
		get
		{
			if (isServer)
			{
				if(collec)
				{
					RPGVital _healthmax = collec.GetStat<RPGVital>(RPGStatType.Health);
					if (_healthmax != null)
					{
						NetworkclientHealthMax = _healthmax.StatValue;
						return NetworkclientHealthMax;
					}
				}
				NetworkclientHealthMax = 0;
				return NetworkclientHealthMax;
			}
			else
				return clientHealthMax;
		}

	}
	public float m_fMoveSpeed
	{
		// The stat is a percentage: a StatValue of 150 gives 1.5. Without the stat, the server
		// falls back to 1.0.
		get
		{
			if (isServer)
			{
				if(collec)
				{
					RPGStatModifiable _speed = collec.GetStat<RPGStatModifiable>(RPGStatType.MoveSpeed);
					if (_speed != null)
					{
						NetworkclientMouvSpeed = 0.01f * _speed.StatValue;
						return NetworkclientMouvSpeed;
					}
				}
				NetworkclientMouvSpeed = 1.0f;
				return NetworkclientMouvSpeed;
			}
			return clientMouvSpeed;
		}
	}
	public float m_fAttSpeed
	{
		// Uses the same percent scaling but is not synced, so a client without a stat collection
		// gets 1.0.
		get
		{
			if (collec)
			{
				RPGStatModifiable _speed = collec.GetStat<RPGStatModifiable>(RPGStatType.AttSpeed);
				if (_speed != null)
				{
					return 0.01f * _speed.StatValue;
				}
			}
			return 1.0f;
		}
	}

	void Start ()
	{
		Gold = 0;
		// Caching the collection here lets the stat getters work before initCarac runs.
		collec = gameObject.GetComponent<RPGStatCollection>();
		m_SphereCollider = GetComponent<SphereCollider>();

	}

	/// <summary>
	/// m_bInit makes repeat calls do nothing. It needs a GameObject tagged EnemyManager, and spawns
	/// that manager's navigator model under this object's parent with NavSimul targeting this
	/// transform. It then creates the 2D collision proxy at this object's position.
	/// </summary>
	public void initCarac()
	{
		if (m_bInit)
			return;
		collec = gameObject.GetComponent<RPGStatCollection>();
		m_bInit = true;
		m_pManager = GameObject.FindGameObjectWithTag("EnemyManager").GetComponent<EnemyManager1>();
		m_pNavigator = Instantiate(m_pManager.Navigator_Model) as GameObject;
		m_pNavigator.transform.parent = transform.parent; //pour le gerer

		m_pCompoNavSimul = m_pNavigator.GetComponent<NavSimul>();
		m_pCompoNavSimul.m_pCible = GetComponent<Transform>();
		m_pCompoNavSimul.m_Nav = m_pNavigator.GetComponent<NavMeshAgent>();
		m_pCompoNavSimul.m_Nav.speed = m_fMoveSpeed;
		// m_fTaille sizes both the nav agent and the 2D circle below, so the two share the same
		// footprint.
		m_pCompoNavSimul.m_Nav.radius = m_fTaille;  
			
		m_CaracObjet = gameObject.GetComponent<CaracObjet>();

		m_pCollision2DSimul = Instantiate(m_pManager.Collision2DSimul_Model) as Collision2DSimul;
		m_pCollision2DSimul.initCollision2D(transform);
		m_pCollision2DSimul.m_RigidBody.mass = m_fMasse2DCollid;
		m_pCollision2DSimul.GetComponent<CircleCollider2D>().radius = m_fTaille;

	}


	void Update()
	{//pour faire la meme chose sans passer par l'update de pnjSimul via Creator
		if(isServer)
		{
			if (m_pCompoNavSimul && m_pCompoNavSimul.m_Nav)
			{
				// Re-applying the speed every frame carries stat changes over to the agent.
				m_pCompoNavSimul.m_Nav.speed = m_fMoveSpeed;
			}
			is_server = true;
		}
	}
	public virtual void updateIA()
	{

	}
	public virtual void onAlerte(Vector3 _Position, CaracObjet Target)
	{
		
	}

	/// <summary>
	/// Spawns a blood effect 2 units above the object at most once per 0.2 s; m_fBloodTime is the
	/// cooldown, counted down in UpdateCarac or UpdateCaracPlayer. NetworkServer.Spawn requires the
	/// server.
	/// </summary>
	public void saigner()
	{
		if (m_fBloodTime <= 0)
		{
			if (m_Sang != null)
			{
				var sang = Instantiate(m_Sang, transform.position + new Vector3(0, 2.0f, 0), Quaternion.identity) as GameObject;
				
				m_fBloodTime = 0.2f;
				NetworkServer.Spawn(sang);
			}
		}
	}


	/// <summary>
	/// m_pCollision2DSimul must already exist from initCarac, or UpdateCollisionSimul throws.
	/// </summary>
	public void UpdateCaracPlayer()
	{
		m_fBloodTime -= Time.deltaTime;
		m_pCollision2DSimul.UpdateCollisionSimul();
	}
	public void UpdateCarac()
	{
		if (!isServer)
			return;
		// Alternates 0, 1, 0, ... on each call.
		m_iTourFrame = (m_iTourFrame + 1) % 2;
		if (m_fVie <= 0)
		{
			// Unity's overloaded != treats the destroyed navigator as null on later frames, so the
			// removal runs only once.
			if (m_pCompoNavSimul != null) //si c'est la premiere fois quil meurt
			{
				m_pManager.retirEnemi(this);
				Destroy(m_pCompoNavSimul.gameObject);
				Destroy(m_pCollision2DSimul.gameObject);
			}
		}
		else
		{
			// The cast applies to the shifted position before the integer division. Example: x =
			// 12.7, m_fCenterX = 50 and m_iSizecarrex = 10 give (int)62.7 = 62, then 62 / 10 = 6.
			int pxbalise = (int)(transform.position.x + EnemyManager1.m_fCenterX) / EnemyManager1.m_iSizecarrex;
			int pzbalise = (int)(transform.position.z + EnemyManager1.m_fCenterZ) / EnemyManager1.m_iSizecarrez;
			if (pxbalise != m_iXbalise || pzbalise != m_iZbalise)
			{
				// Removing and adding again lets the manager file the object under its new cell.
				m_pManager.retirEnemi(m_CaracObjet);
			    m_pManager.addEnemy(m_CaracObjet);
			}

			m_fBloodTime -= Time.deltaTime;


			updateIA();
		}
	}

	/// <summary>
	/// SetSyncVar stores the value and sets dirty bit 1; max health uses 2 and move speed 4,
	/// matching OnSerialize and OnDeserialize.
	/// </summary>
	public int NetworkclientHealth
	{
		get { return clientHealth; }
		[param: System.Runtime.InteropServices.In]
		set
		{
			SetSyncVar(value, ref clientHealth, 1);
		}
	}
	public int NetworkclientHealthMax
	{
		get { return clientHealthMax; }
		[param: System.Runtime.InteropServices.In]
		set
		{
			SetSyncVar(value, ref clientHealthMax, 2);
		}
	}
	public float NetworkclientMouvSpeed
	{
		get { return clientMouvSpeed; }
		[param: System.Runtime.InteropServices.In]
		set
		{
			SetSyncVar(value, ref clientMouvSpeed, 4);
		}
	}

	/// <summary>
	/// A full update writes all three fields in a fixed order. Otherwise the dirty mask is written
	/// once, just before the first changed field, followed by each dirty field in bit order. If
	/// nothing is dirty, only the mask is written and the method returns false. Example: if only
	/// max health changed, the output is mask 2 followed by clientHealthMax.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		if (forceAll)
		{
			writer.WritePackedUInt32((uint)clientHealth);
			writer.WritePackedUInt32((uint)clientHealthMax);
			writer.Write(clientMouvSpeed);
			return true;
		}
		bool _maskWritten = false;
		if (((base.syncVarDirtyBits & 1u) != 0u))
		{
			if (_maskWritten == false)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				_maskWritten = true;
			}
			writer.WritePackedUInt32((uint)clientHealth);
		}
		if (((base.syncVarDirtyBits & 2u) != 0u))
		{
			if (_maskWritten == false)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				_maskWritten = true;
			}
			writer.WritePackedUInt32((uint)clientHealthMax);
		}
		if (((base.syncVarDirtyBits & 4u) != 0u))
		{
			if (_maskWritten == false)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				_maskWritten = true;
			}
			writer.Write(clientMouvSpeed);
		}
		if (_maskWritten == false)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return _maskWritten;
	}
	/// <summary>
	/// Must read in exactly the order OnSerialize writes: the initial state reads all three fields,
	/// and an update reads the mask and then only the fields whose bits are set.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		if (initialState == true)
		{
			clientHealth = (int)reader.ReadPackedUInt32();
			clientHealthMax = (int)reader.ReadPackedUInt32();
			clientMouvSpeed = reader.ReadSingle();
			return;
		}
		var _dirtyMask = (int)reader.ReadPackedUInt32();
		if (((_dirtyMask & 1)) != 0)
		{
			clientHealth = (int)reader.ReadPackedUInt32();
		}
		if (((_dirtyMask & 2)) != 0)
		{
			clientHealthMax = (int)reader.ReadPackedUInt32();
		}
		if (((_dirtyMask & 4)) != 0)
		{
			clientMouvSpeed = reader.ReadSingle();
		}
	}
	
	private bool m_bInit = false;
	public CaracObjet m_Target = null;

	private void UNetVersion()
	{
	}
}
