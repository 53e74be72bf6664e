/*
 * Drives an enemy that patrols, spots players, chases them and casts spells from its
 * SpellContainer. Start registers the enemy with the manager and gives it a ray ticket from 0 to
 * 4. updateIA runs each frame: it counts down spell cooldowns and pauses the AI while a damage
 * animation plays. Otherwise, on the server, IAcontrol picks one state: turning during an attack,
 * chasing an alerted target, or patrolling and scanning for players. Alerts pass between enemies
 * through EnemyManager1.giveAlerte, onAlerte and seeAlertAlly. These share m_Target and m_fAlerte.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;

public class IA1 : CaracObjet
{
	/// <summary>
	/// Distance from this enemy to the surface of the target's sphere collider, made positive with
	/// Abs; it is refreshed whenever useRay sees the target and on every noUseRay call.
	/// </summary>
	float m_fDistanceTarget;
	/// <summary>
	/// Start overwrites any inspector value with bit 0 (the Default layer) plus the "player" layer.
	/// </summary>
	public int m_iRayCastLayer;
	public string m_szLayerName = "mechant";
	/// <summary>
	/// True once the attack animation and claws have been set up, so that setup runs only once per
	/// attack.
	/// </summary>
	bool m_bAnimAttack = false;

	/// <summary>
	/// Animator parameter hashes are computed once and shared, so per-frame animator calls skip
	/// string lookups.
	/// </summary>
	static int m_iHashRandTakeDamages = Animator.StringToHash("RandTakeDamages");
	static int m_iHashRandAttack = Animator.StringToHash("RandAttack");
	static int m_iHashisAttacking = Animator.StringToHash("isAttacking");
	static int m_iHashisMoving = Animator.StringToHash("isMoving");
	static int m_iHashTakeDam1 = Animator.StringToHash("TakeDam1");
	static int m_iHashTakeDam2 = Animator.StringToHash("TakeDam2");
	static int m_iHashTakeDam = Animator.StringToHash("TakeDam");

	public float m_fAgroDistance = 20f;
	/// <summary>
	/// Square of m_fAgroDistance, so it can be compared with sqrMagnitude without a square root;
	/// the default of 20 gives 400.
	/// </summary>
	float m_fAgroDistance2;
	/// <summary>
	/// Set by onAlerte; the next updateIA frame that is not paused by a damage animation relays the
	/// alert and clears this flag.
	/// </summary>
	bool m_bGiveAlerte = false;
	
	/// <summary>
	/// Start replaces this default with the range of the first spell, when there is one.
	/// </summary>
	private float m_fStopDistance = 5f;


	/// <summary>
	/// While positive, useRay and noUseRay count it down and keep navigation off; the agent speed
	/// is set only after it reaches zero.
	/// </summary>
	float m_fBlockTime = 0f;

	/// <summary>
	/// 1.1 times the range of the spell cast last. For example, a range of 10 gives 11, which is
	/// compared as 121 against the squared distance while channelling.
	/// </summary>
	float m_fSpeelRange;

	GameObject m_TheAlerter;
	/// <summary>
	/// Remaining cooldown for each spell, indexed like container.spells. It is lowered every
	/// updateIA and may go below zero; a spell is ready at zero or less.
	/// </summary>
	float[] m_fRecharge;
	SpellContainer container;
	
	float m_fAnimationTime = 0f;

	Animator m_Animator;
	public PathPatrol m_pPathPatrol;

	Animation m_Animation;

	RaycastHit m_Hit;
	static public int tets=0;
	int m_iLengthSpell;
	/// <summary>
	/// Ray ticket from 0 to 4. Raycasts run only on turns where EnemyManager1.m_iRayTurn % 5 equals
	/// it, which spreads them over five turns.
	/// </summary>
	int m_iRayUse;


	public GameObject ObjHit;
	Animator m_Anim;
		
	// Use this for initialization
	void Start () 
	{
		container = gameObject.GetComponent<SpellContainer>();
		// Take the current ticket, then advance the shared counter modulo 5, so the sixth enemy
		// gets ticket 0 again.
		m_iRayUse = EnemyManager1.m_iRayTiket;
		++EnemyManager1.m_iRayTiket;
		EnemyManager1.m_iRayTiket%=5;
		// With no spells the enemy has no minimum range and stops at m_fStopDistance's default.
		m_iLengthSpell = container.spells.Length;
		m_fRecharge = new float[m_iLengthSpell];
		m_iRayCastLayer = 1 + LayerMask.GetMask("player");
		
		m_Anim = GetComponent<Animator>();
		m_fAgroDistance2 = m_fAgroDistance*m_fAgroDistance;
		initCarac();
		if(container.spells.Length > 0)
		{
			// The enemy stops approaching where its first spell can reach the target.
			m_fStopDistance = container.spells[0].m_fRange;
		}
		m_pManager.addEnemy(m_CaracObjet);
		Animation Anim = GetComponent<Animation>();
		// A newly started enemy takes the alert and target of an alerted ally within 10 units.
		seeAlertAlly();
		SetMaxHealth();
	}
	
	/// <summary>
	/// Line-of-sight version of the chase: it casts a ray from 2 units above the enemy toward the
	/// target, up to 40 units. Moving, casting and refreshing the alert happen only when the ray
	/// hits something.
	/// </summary>
	void useRay()
	{
		RaycastHit Hit;
		Physics.Raycast(transform.position + new Vector3(0f,2f,0f), m_Target.transform.position - transform.position, out Hit, 40f, m_iRayCastLayer);

		m_bUseNav = true;
		if( m_fBlockTime > 0f )
		{
			m_fBlockTime -= Time.deltaTime;
			m_bUseNav = false;
		}
		else
		{
			m_pCompoNavSimul.m_Nav.speed = m_fMoveSpeed;
		}
		// Any collider on the target's layer counts as seeing it; the hit object is not compared
		// with the target itself.
		if( Hit.collider != null && Hit.collider.gameObject.layer == m_Target.gameObject.layer )
		{
			// Subtracting the sphere radius measures to the target's edge. For example, 7 units
			// apart with a radius of 0.5 gives 6.5.
			m_fDistanceTarget = Mathf.Abs((transform.position - m_Target.transform.position).magnitude - m_Target.GetComponent<SphereCollider>().radius);
			
			// Too close for the first spell: the destination is mirrored through the enemy, so a
			// target 3 units ahead sets a destination 3 units behind.
			if( m_iLengthSpell > 0 && container.spells[0].minRange > m_fDistanceTarget )
			{
				Vector3 V = m_Target.transform.position - transform.position;
				m_pCompoNavSimul.setDestination(transform.position - V);
			}
			else if( m_fStopDistance >= m_fDistanceTarget )
			{
				// Inside the stop distance the enemy stands still and turns toward the target on
				// the horizontal plane only.
				m_bUseNav = false;
				Quaternion Rot = Quaternion.LookRotation(new Vector3(m_Target.transform.position.x - transform.position.x, 0f, m_Target.transform.position.z - transform.position.z).normalized, Vector3.up);
				transform.rotation = Quaternion.Slerp(transform.rotation, Rot, Time.deltaTime*7f);
			}
			else
			{
				// Out of range: walk straight to the target.
				m_pCompoNavSimul.setDestination(m_Target.transform.position);
			}
			for( int i=0; i<m_iLengthSpell; ++i)
			{
				// The first spell in array order is used whose cooldown is over and whose min and
				// max range strictly bracket the distance.
				if( m_fRecharge[i] <= 0f && container.spells[i].m_fRange > m_fDistanceTarget && container.spells[i].minRange < m_fDistanceTarget )
				{
					m_fRecharge[i] = container.spells[i].spellStat.CoolDown;
					transform.LookAt(m_Target.transform.position);
					SpellSpawn.InstanciateSpell(container.spells[i].name, this.gameObject, m_Target.gameObject, m_Target.transform.position, Quaternion.identity, true);
					// Random.Range with int bounds excludes the upper bound, so this picks claw
					// variant 0, 1 or 2 for updateIA.
					m_Anim.SetInteger(m_iHashRandAttack, UnityEngine.Random.Range(0,3) );
					m_fSpeelRange = container.spells[i].m_fRange*1.1f;
					// Jumping the index to the end stops the loop, so at most one spell is cast
					// per call.
					i = m_iLengthSpell;
				}
			}
			// Each sighting restores a full 10-second alert.
			m_fAlerte = 10f;
		}
	}
	
	/// <summary>
	/// Same chase and cast logic as useRay but without the raycast or the alert refresh; it runs on
	/// frames that are not this enemy's ray turn.
	/// </summary>
	void noUseRay()
	{
		m_bUseNav = true;
		if( m_fBlockTime > 0f )
		{
			m_fBlockTime -= Time.deltaTime;
			m_bUseNav = false;
		}
		else
		{
			m_pCompoNavSimul.m_Nav.speed = m_fMoveSpeed;
		}
		m_fDistanceTarget = Mathf.Abs((transform.position - m_Target.transform.position).magnitude - m_Target.GetComponent<SphereCollider>().radius);
		
		if( m_iLengthSpell > 0 && container.spells[0].minRange > m_fDistanceTarget )
		{
			Vector3 V = m_Target.transform.position - transform.position;
			m_pCompoNavSimul.setDestination(transform.position - V);
		}
		else if( m_fStopDistance >= m_fDistanceTarget )
		{
			m_bUseNav = false;
			Quaternion Rot = Quaternion.LookRotation(new Vector3(m_Target.transform.position.x - transform.position.x, 0f, m_Target.transform.position.z - transform.position.z).normalized, Vector3.up);
			transform.rotation = Quaternion.Slerp(transform.rotation, Rot, Time.deltaTime*7f);
		}
		else
		{
			m_pCompoNavSimul.setDestination(m_Target.transform.position);
		}
		for( int i=0; i<m_iLengthSpell; ++i)
		{
			if( m_fRecharge[i] <= 0f && container.spells[i].m_fRange > m_fDistanceTarget && container.spells[i].minRange < m_fDistanceTarget )
			{
				m_fRecharge[i] = container.spells[i].spellStat.CoolDown;
				transform.LookAt(m_Target.transform.position);
				SpellSpawn.InstanciateSpell(container.spells[i].name, this.gameObject, m_Target.gameObject, m_Target.transform.position, Quaternion.identity, true);
				m_Anim.SetInteger(m_iHashRandAttack, UnityEngine.Random.Range(0,3) );
				m_fSpeelRange = container.spells[i].m_fRange*1.1f;
				i = m_iLengthSpell;
			}
		}
	}
	public GameObject Claws1;
	public GameObject Claws2;
	public GameObject Claws3;

	/// <summary>
	/// Runs only when is_server. Priority order: an ongoing attack, then an alerted chase of a
	/// living target, then patrol.
	/// </summary>
	void IAcontrol()
	{
		if( is_server )
		{
			if( m_Target != null && m_fattack > 0f )
			{
				// While attacking, the enemy turns fully in 3D toward the target while m_fattack
				// counts down.
				Quaternion Rot = Quaternion.LookRotation(m_Target.transform.position - transform.position, Vector3.up);
				transform.rotation = Quaternion.Slerp(transform.rotation, Rot, Time.deltaTime*7f);
				m_fattack -= Time.deltaTime;
			}
			else if( m_Target != null && m_fAlerte>0f && m_Target.m_fVie > 0f )
			{
				if( EnemyManager1.m_iRayTurn%5 == m_iRayUse )
				{
					useRay();
				}
				else
				{
					noUseRay();
				}
				// When the alert runs out the target is dropped, and seeAlertAlly may at once take
				// a new alert from a nearby ally.
				m_fAlerte -= Time.deltaTime;
				if( m_fAlerte <= 0f )
				{
					m_Target = null;
					seeAlertAlly();
				}
			}
			else if( EnemyManager1.m_iRayTurn%5 == m_iRayUse )
			{
				// On its ray turn an idle enemy also scans for players after patrolling.
				Patrol();
				agroPlayerTest();
			}
			else
			{
				Patrol();
			}
		}
	}
	
	/// <summary>
	/// Moves along the waypoint chain. It advances once the enemy is within 3 units (squared 9,
	/// height included). A null next waypoint ends patrolling.
	/// </summary>
	void Patrol()
	{
		if( m_pPathPatrol != null )
		{
			
			m_bUseNav = true;
			if( (transform.position - m_pPathPatrol.transform.position).sqrMagnitude < 9f )
			{
				m_pPathPatrol = m_pPathPatrol.getNextPath();
			}
			else
			{
				m_pCompoNavSimul.setDestination(m_pPathPatrol.transform.position);
			}
		}
	}
	
	/// <summary>
	/// After getList for this x,z position, it walks the four linked lists in m_pListFound[0..3]
	/// through m_pIANext. It copies alert and target from the first ally alerted above 1 within 10
	/// horizontal units (squared 100); setting j to 4 ends the search.
	/// </summary>
	void seeAlertAlly()
	{
		EnemyManager1.getList(transform.position.x,transform.position.z);
		
		for( int j = 0; j<4; ++j)
		{
			
			CaracObjet Caraco = EnemyManager1.m_pListFound[j];
			while( Caraco != null )
			{
				
				
				if(Caraco.m_fAlerte > 1f)
				{
					
					float distX = Caraco.transform.position.x-transform.position.x;
					float distZ = Caraco.transform.position.z-transform.position.z;
					if(distX*distX+distZ*distZ < 100f)
					{
						m_fAlerte = Caraco.m_fAlerte;
						m_Target = Caraco.m_Target;
						Caraco = null;
						j = 4;
					}
					else
					{
						Caraco = Caraco.m_pIANext;
					}
				}
				else
				{
					Caraco = Caraco.m_pIANext;
				}
			}
		}
	}

	/// <summary>
	/// Finds the nearest living player within agro distance that a ray from 1 unit above the enemy
	/// hits directly; m_pPlayer must hold null after its last player.
	/// </summary>
	void agroPlayerTest()
	{
		
		CaracObjet Target =null;
		float minDist = m_fAgroDistance2;
		
		
		m_bUseNav = false;
		for( int index = 0; EnemyManager1.m_pPlayer[index] != null ; ++index)
		{
			// m_Target serves as the loop variable, which is why it is reset to null below when no
			// player qualifies.
			m_Target = EnemyManager1.m_pPlayer[index];
			float dist = (m_Target.transform.position-transform.position).sqrMagnitude;
			if( dist <= minDist && m_Target.m_fVie > 0f && Physics.Raycast(gameObject.transform.position+Vector3.up, m_Target.transform.position - gameObject.transform.position, out m_Hit, m_fAgroDistance, m_iRayCastLayer) && m_Hit.collider.gameObject == m_Target.gameObject )
			{
				m_fAlerte = 10f;
				m_pCompoNavSimul.setDestination(m_Target.transform.position);
				
				// Shrinking minDist makes later players count only if they are closer, so the last
				// destination set is the nearest player.
				minDist = dist;
				Target = m_Target;
			}
		
		}
		if( Target != null)
		{
			m_Target = Target;
			// Only a successful spot broadcasts the alert to other enemies.
			EnemyManager1.giveAlerte(transform.position, m_Target);
		}
		else
		{
			m_Target = null;
		}
	}
	/// <summary>
	/// Per-frame entry point. Cooldowns always tick, even while stunned or under
	/// m_bTechniqueControl.
	/// </summary>
	public override void updateIA()
	{ 
		for( int i=0; i<m_iLengthSpell; ++i)
		{
			m_fRecharge[i] -= Time.deltaTime; 
		}
		AnimatorStateInfo animStateInfo = m_Anim.GetCurrentAnimatorStateInfo(0);
		// In a damage-tagged state the timer is reset to 0.5 every frame, so the AI stays paused
		// until 0.5 seconds after the state ends, and any attack is cancelled.
		if ( animStateInfo.tagHash == m_iHashTakeDam )
		{
			m_fAnimationTime = 0.5f;
			m_fattack = 0f;
		}

		if( m_fAnimationTime <= 0f)
		{

			if( m_bGiveAlerte)
			{
				
				EnemyManager1.giveAlerte(transform.position, m_Target);
				m_bGiveAlerte = false;
			}
			// AI, then navigation: the nav step runs after IAcontrol so it uses this frame's
			// m_bUseNav. When navigation is off, ResetPosition snaps the navigator back onto the
			// enemy.
			if( !m_bTechniqueControl )
			{
				m_pCollision2DSimul.UpdateCollisionSimul();
				IAcontrol();
				if( !m_bUseNav )
				{
					m_pCompoNavSimul.ResetPosition();
				}
				else
				{
					m_pCompoNavSimul.UpdateNav();
				}
			}
			else if( m_bCanalisation )
			{
				// Channelling ends when the target leaves 1.1 times the spell range or dies;
				// m_Target must be non-null here.
				if( (m_Target.transform.position - transform.position).sqrMagnitude > m_fSpeelRange*m_fSpeelRange || m_Target.m_fVie <= 0f )
				{
					m_bCanalisation = false;
				}
			}
			// First frame of an attack: the claws matching RandAttack are spawned on hand bones
			// with a zero local pose. Variant 2 puts Claws3 on both hands; -1 spawns none.
			if( m_fattack > 0f && !m_bAnimAttack)
			{
				m_Anim.SetBool(m_iHashisMoving, false);
				m_Anim.SetFloat(m_iHashisAttacking, m_fattack);
				m_bAnimAttack = true;

				if( Claws1 !=  null && Claws2 != null && Claws3 != null)
				{
					if( m_Anim.GetInteger(m_iHashRandAttack) == 0)
					{
						GameObject Claws = (GameObject) Instantiate (Claws1);
						// Each FindChild in this chain must find its bone or the call fails.
						Claws.transform.parent = transform.FindChild("fin").FindChild("joint1").FindChild("joint2").FindChild("joint3").FindChild("joint12").FindChild("joint13").FindChild("joint14").FindChild("joint15").FindChild("joint16");
						Claws.transform.localPosition = Vector3.zero;
						Claws.transform.localRotation = Quaternion.identity;
					}
					else if( m_Anim.GetInteger(m_iHashRandAttack) == 1)
					{
						GameObject Claws = (GameObject) Instantiate (Claws2);
						
						Claws.transform.parent = transform.FindChild("fin").FindChild("joint1").FindChild("joint2").FindChild("joint3").FindChild("joint6").FindChild("joint8").FindChild("joint9").FindChild("joint10").FindChild("joint11");
						Claws.transform.localPosition = Vector3.zero;
						Claws.transform.localRotation = Quaternion.identity;
					}
					else if( m_Anim.GetInteger(m_iHashRandAttack) == 2)
					{
						GameObject Claws = (GameObject) Instantiate (Claws3);
						GameObject Claws2 = (GameObject) Instantiate (Claws3);
						
						Claws.transform.parent = transform.FindChild("fin").FindChild("joint1").FindChild("joint2").FindChild("joint3").FindChild("joint6").FindChild("joint8").FindChild("joint9").FindChild("joint10").FindChild("joint11");
						Claws.transform.localPosition = Vector3.zero;
						Claws.transform.localRotation = Quaternion.identity;
						
						Claws2.transform.parent = transform.FindChild("fin").FindChild("joint1").FindChild("joint2").FindChild("joint3").FindChild("joint12").FindChild("joint13").FindChild("joint14").FindChild("joint15").FindChild("joint16");
						Claws2.transform.localPosition = Vector3.zero;
						Claws2.transform.localRotation = Quaternion.identity;
					}
				}
			}
			else if( m_fattack <= 0f && m_bAnimAttack)
			{
				// Resetting to -1 makes sure the next attack reads a fresh variant.
				m_Anim.SetInteger(m_iHashRandAttack, -1);
				m_bAnimAttack = false;
			}
			// The animator bool is written only when it changes.
			if( m_Anim.GetBool(m_iHashisMoving) != m_bUseNav )
			{
				m_Anim.SetBool(m_iHashisMoving, m_bUseNav);
			}
			// Looking at a point one forward unit ahead at the enemy's own height removes pitch.
			// For example, forward (0.6, 0.8, 0) becomes a pure +x facing.
			transform.LookAt( new Vector3(transform.forward.x+transform.position.x, transform.position.y, transform.forward.z+transform.position.z) );
		}
		else
		{
			// The exact match holds on frames where the damage tag just set 0.5, because the
			// decrement follows.
			if( m_fAnimationTime == 0.5f)
			{
				m_Anim.SetInteger(m_iHashRandTakeDamages,-1);
			}
			m_fAnimationTime -= Time.deltaTime;
			// Channelling is cancelled for as long as the enemy is stunned.
			m_bCanalisation = false;
		}
	}
	
	/// <summary>
	/// Takes an alert only when not already alerted, so an existing target is kept. The relay
	/// happens in updateIA through m_bGiveAlerte rather than here.
	/// </summary>
	public override void onAlerte(Vector3 _Position, CaracObjet Target)
	{

		if( m_fAlerte <= 0f )
		{
			m_fAlerte = 10f;
			m_Target = Target;
			m_bGiveAlerte = true;
		}
	}
}
