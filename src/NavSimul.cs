/*
 * Keeps a NavMeshAgent object on the navmesh at terrain height and links it to the m_pCible
 * transform. UpdateNav copies the agent's horizontal movement onto m_pCible, and ResetPosition
 * snaps the agent back under it. setTerrainCollid must set the static terrain data before
 * HauteurSol, Start, setDestination or ResetPosition use it.
 */
using UnityEngine;

public class NavSimul : MonoBehaviour 
{
	Vector3 m_Destination = Vector3.zero;	//destination du NavMesh
	Vector3 m_HoldDestination = Vector3.zero;
	Vector3 m_NavCornerDest = Vector3.zero;
	
	public NavMeshAgent m_Nav;				//Le Navmesh
	
	public Transform m_pCible;				//le départ de l'IA / La position du joueur
	
	Vector3 m_holdPos = Vector3.zero;
	Vector3 m_DeltaPos = Vector3.zero;
	
	Vector3 m_LastGoodPos = Vector3.zero;
	
	public bool m_bUseNav;
	float m_fRefreshNav;
	float m_fTimeResetPosition;
	
	public bool m_bSeeTarget;
	EntityBehavior Ebehav;
	static TerrainData m_pTerrain = null;
	
	static float m_fZModif;
	static float m_fXModif;
	static int m_iMaskNavMesh;
	
	public static float HauteurSol(Vector3 _V)
	{
		return m_pTerrain.GetHeight((int)(_V.x*m_fXModif),(int)(_V.z*m_fZModif));
	}
	void Awake () 
	{
		
	}
	void Start()
	{
		Ebehav = GetComponent<EntityBehavior>();
		m_Nav = GetComponent<NavMeshAgent>();
		CorrectionPosition();
	}

	public static void setTerrainCollid(Terrain _pTerrainColl)
	{
		
		m_pTerrain = _pTerrainColl.terrainData;
		// These convert world units to heightmap sample indices. For example, 513 samples over
		// 1000 units gives 0.513, so x = 200 reads index 102.
		m_fZModif = (float)m_pTerrain.heightmapHeight/m_pTerrain.size.z;
		m_fXModif = (float)m_pTerrain.heightmapWidth/m_pTerrain.size.x;
		m_iMaskNavMesh = 1<<NavMesh.GetAreaFromName("terrain");
	}
	public void ResetPosition()
	{
		transform.rotation = m_pCible.rotation;
		// The agent, the hold position and the destination all move to m_pCible's x,z at terrain
		// height, so the next frame's delta starts from zero.
		m_holdPos = m_Destination = transform.position = new Vector3(m_pCible.position.x, m_pTerrain.GetHeight((int)(m_pCible.position.x*m_fXModif),(int)(m_pCible.position.z*m_fZModif)), m_pCible.position.z);
		m_Nav.Warp(m_holdPos);
		if( m_Nav.isOnNavMesh )
			m_Nav.SetDestination(m_Destination);
	}
	
	
	public void UpdateNav()
		{
		
		if( m_Nav.isOnNavMesh )
		{
		
			m_LastGoodPos = transform.position;
			m_fTimeResetPosition = 2f;
			
			m_pCible.rotation = transform.rotation;
			
			
			// Movement since the last frame; only its x and z go to m_pCible, which keeps its own
			// height.
			m_DeltaPos = transform.position - m_holdPos;
			
			
			
			m_pCible.position += new Vector3(m_DeltaPos.x, 0f, m_DeltaPos.z);
			
			
			// The agent keeps its own height but takes m_pCible's x,z, and this becomes the base
			// for the next delta.
			m_holdPos = transform.position = new Vector3(m_pCible.position.x, transform.position.y, m_pCible.position.z);
		
		}
		else
		{
			// When the agent is off the mesh, both objects go back to the last position that was
			// on the mesh, or to the start position (set by CorrectionPosition) before that.
			transform.position = m_pCible.position = m_LastGoodPos;
			m_Nav.Warp(m_LastGoodPos);
		}
	}
	
	
	
	public void setDestination(Vector3 _V)
	{
		// The destination's height is replaced with the terrain height at its x,z.
		m_Destination = new Vector3(_V.x,m_pTerrain.GetHeight((int)(_V.x*m_fXModif),(int)(_V.z*m_fZModif)),_V.z);
		
		m_Nav.SetDestination(m_Destination);
		
	}
	public void CorrectionPosition()
	{
		m_LastGoodPos = m_holdPos = transform.position = new Vector3(m_pCible.position.x, m_pTerrain.GetHeight((int)(m_pCible.position.x*m_fXModif),(int)(m_pCible.position.z*m_fZModif)), m_pCible.position.z);
		m_Nav.Warp(m_holdPos);
	}
}
