/*
 * Spawner that runs on the server. OnStartServer registers it with EnemyManager1, builds a layer
 * mask and looks up an optional parent by name. Creation has two modes. In the first it waits for
 * a player within m_fAgroDistance, then spawns a wave every m_fTimeBetweenCreation seconds. In the
 * second it spawns a wave on every call. Both modes stop once the synced m_iMaxCreation counter
 * reaches 0. Each wave lays the models on a square-ish grid offset toward negative x and z and
 * asks EntitySpawn to create them.
 */
using UnityEngine;
using UnityEngine.Networking;

//http://answers.unity3d.com/questions/812465/unity-50-networking-instantiate-a-prefab-with-2-co.html
//https://unity3d.com/fr/learn/tutorials/topics/multiplayer-networking/using-instantiate-networking
public class Creator : NetworkBehaviour {

	public string NameParentGO;
	private GameObject futurparent;

	public GameObject[] m_ObjectModel;
	/// <summary>
	/// Waves left; replicated to clients through dirty bit 1.
	/// </summary>
	[SyncVar]
	public int m_iMaxCreation = 1;
	public float m_fTimeBetweenCreation = 1.0f;
	public Creator m_pIANext;
	public Creator m_pIABefore;
	public int m_iIndex;
	public float m_fActualTime = 0.0f;
	public bool m_bCanaliser = false;
	public string m_szLayerName = "mechant";
	public string m_Instantiate_Mob = "Enemy Distance";
	private GameObject m_ObjectCreer;
	public enum CreaType
	{
		JoueurProche = 0, //si un joueur est proche et que la creation nest pas terminer le compteur se lance
		CanaliseChaman = 1
	};
	public CreaType m_iCreationType = 0;

	public float m_fAgroDistance = 20;
	private int m_iIgnoreLayer; //les layer innactif pour les raycasts
	public PathPatrol m_pPathPatrol;

	

	
	public override void OnStartServer ()
	{
		EnemyManager1.addCreator( gameObject.GetComponent<Creator>());
		// Inverting the mask selects every layer except m_szLayerName.
		m_iIgnoreLayer = ~LayerMask.GetMask(new string[] {m_szLayerName});
		// An empty name skips the lookup and leaves futurparent null.
		if (NameParentGO.Length > 0) {
			GameObject parent = GameObject.Find(NameParentGO);
			if(parent)       
				futurparent = parent.gameObject;
		}
	}

	/// <summary>
	/// Passes m_Instantiate_Mob as the entity name, with the parent and patrol path, or null for
	/// whichever of them is missing.
	/// </summary>
	public void pop(GameObject obj, Vector3 pos, Quaternion rot) {//Instantiate un prefab puis le pop en réseau
		if (futurparent != null && m_pPathPatrol != null) {
						EntitySpawn.CmdInstanciateEntity (m_Instantiate_Mob, pos, rot, futurparent.gameObject, m_pPathPatrol);
		} else if (m_pPathPatrol != null) {
						EntitySpawn.CmdInstanciateEntity (m_Instantiate_Mob, pos, rot, null, m_pPathPatrol);
		} else if (futurparent != null) {
			EntitySpawn.CmdInstanciateEntity (m_Instantiate_Mob, pos, rot, futurparent.gameObject, null);
		} else {
			EntitySpawn.CmdInstanciateEntity (m_Instantiate_Mob, pos, rot, null, null);
		}
	}

	public void Creation()
	{

		if (isServer) {
						switch (m_iCreationType) {
						case CreaType.JoueurProche:
			//ray cast en distance entre les joueurs et le trigger
						if (m_fActualTime > 0) {
								m_fActualTime -= Time.deltaTime;
						} else if (m_iMaxCreation > 0) {
			
				
			
								// Scans m_pPlayer until it reaches the first null slot.
								for (int i = 0; EnemyManager1.m_pPlayer [i] != null; i++) {
										float distance = (EnemyManager1.m_pPlayer [i].transform.position - transform.position).sqrMagnitude;
										if (distance <= m_fAgroDistance * m_fAgroDistance) {

												// Adding instead of assigning keeps any overshoot:
												// -0.02 + 1.0 waits 0.98 s.
												m_fActualTime += m_fTimeBetweenCreation;
							
							
												// The grid width is floor(sqrt(count)). With 5
												// models the width is 2, giving offsets (0,0),
												// (-1,0), (0,-1), (-1,-1), (0,-2). With no models
												// the loop body never runs, so the zero width is
												// never used as a divisor.
												int CarreMax = (int)(Mathf.Sqrt (m_ObjectModel.Length));
												for (int cpt = 0; cpt < m_ObjectModel.Length; ++cpt) {
														Vector3 pos = transform.position;
														pos += new Vector3 ((cpt % CarreMax) * -1.0f, 0, (cpt / CarreMax) * -1.0f);
														pop (m_ObjectModel [cpt], pos, transform.rotation);
												}
												// Jumps the index so the loop next tests only the
												// last slot of m_pPlayer.
												i = EnemyManager1.m_pPlayer.Length - 2; //stop le bordel
								
												// Assigning through the Network property marks dirty
												// bit 1, so clients receive the new count.
												Networkm_iMaxCreation = m_iMaxCreation - 1;
										}
								}
						}
				break;
			// This mode ignores players and timers: every call spawns a wave while any waves
			// remain.
			case CreaType.CanaliseChaman:
						if (m_iMaxCreation > 0) {
								int CarreMax = (int)(Mathf.Sqrt (m_ObjectModel.Length));
								for (int cpt = 0; cpt < m_ObjectModel.Length; ++cpt) {
										Vector3 pos = transform.position;
										pos += new Vector3 ((cpt % CarreMax) * -1.0f, 0, (cpt / CarreMax) * -1.0f);
							
										pop (m_ObjectModel [cpt], pos, transform.rotation);
								}
								Networkm_iMaxCreation = m_iMaxCreation - 1;
						}
								break;
						}

		}

		// This check sits outside the server branch, so it runs on every peer that calls Creation.
		if (m_iMaxCreation < 0) {//plus de creation
			Destroy (gameObject);
		}
	}
	private void UNetVersion()
	{
	}
	public int Networkm_iMaxCreation
	{
		get { return m_iMaxCreation; }
		[param: System.Runtime.InteropServices.In]
		set
		{
			SetSyncVar (value, ref m_iMaxCreation, 1);
		}
	}
	
	/// <summary>
	/// Uses the same dirty-mask format as CaracObjet, with a single field on bit 1.
	/// </summary>
	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)m_iMaxCreation);
			return true;
		}
		bool _maskWritten = false;
		if (((base.syncVarDirtyBits & 1u) != 0u)) {
			if (_maskWritten == false) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				_maskWritten = true;
			}
			writer.WritePackedUInt32 ((uint)m_iMaxCreation);
		}
		if (_maskWritten == false) {
			writer.WritePackedUInt32 (base.syncVarDirtyBits);
		}
		return _maskWritten;
	}
	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		if (initialState == true) {
			m_iMaxCreation = (int)reader.ReadPackedUInt32 ();
			return;
		}
		var _dirtyMask = (int)reader.ReadPackedUInt32 ();
		if (((_dirtyMask & 1)) != 0) {
			m_iMaxCreation = (int)reader.ReadPackedUInt32 ();
		}
	}
}
