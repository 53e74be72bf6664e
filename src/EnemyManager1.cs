/*
 * Keeps enemies and creators in a grid of 100 by 100 cells of 200 units, each cell holding a
 * doubly linked list with head and tail arrays. Each frame Update finds the tagged players, takes
 * the 2x2 block of cells around each, removes duplicate cells, then updates the enemies in those
 * cells and runs their creators' Creation. addEnemy and addCreator append to a cell and record its
 * index, which retirEnemi and retirCreator use to unlink. getList, getNearCreator and giveAlerte
 * read the same 2x2 block around a position. Awake allocates the arrays, so it must run before any
 * add or query.
 */
using UnityEngine;

public class EnemyManager1 : MonoBehaviour 
{

	public int  m_iNextEmpty;
	public Terrain m_pTerrainColl;
	/// <summary>
	/// Static handle to the manager, set in Awake.
	/// </summary>
	public static EnemyManager1 	m_manager;
	public GameObject				Navigator_Model;
	public Collision2DSimul Collision2DSimul_Model;
	/// <summary>
	/// Frame parity, 0 or 1; an enemy runs UpdateCarac only when its m_iTourFrame equals it, so
	/// enemies are updated across two frames.
	/// </summary>
	public int m_iTourFrameActuel;
	
	/// <summary>
	/// Grid origin moved back by half a cell, so the base cell and its +1 neighbours are the four
	/// cells whose centers surround a position; x = 50 is stored in cell 50 but queried from base
	/// 49, so cells 49 and 50 are read.
	/// </summary>
	private static float m_fPosXRectif;
	private static float m_fPosZRectif;
	public static int 	m_iNcarrex = 100;
	public static int 	m_iNcarrez = 100;
	
	public static float m_fSizecarrex = 200;
	public static float m_fSizecarrez = 200;
	public static int m_iSizecarrex   = 200;
	public static int m_iSizecarrez   = 200;
	
	public static float m_fCenterX;
	public static float m_fCenterZ;
	
	// IA static
	public static CaracObjet[] m_pListFound;
	/// <summary>
	/// Head of each cell's enemy list, indexed by z * m_iNcarrex + x; m_pLastEnemi holds the tails
	/// so appending needs no walk.
	/// </summary>
	public static CaracObjet[] m_pFirstEnemi;
	public static Creator[] m_pFirstCreator;
	public static Creator[] m_pLastCreator;
	public static int m_iRayTurn;
	public static int m_iRayTiket;
	
	public static CaracObjet m_pFirstDelete;
	
	/// <summary>
	/// One slot more than m_iSizePlayer, so the last entry stays null and ends the player loop in
	/// Update.
	/// </summary>
	public static CaracObjet[] m_pPlayer;
	public static int m_iSizePlayer = 9;
	
	private CaracObjet[] m_pLastEnemi;
	/// <summary>
	/// Four cell indices per player, deduplicated into m_iBaliseFound.
	/// </summary>
	private int[] m_iBalise;
	private int[] m_iBaliseFound;
	
	void Awake()
	{
		m_iBalise      = new int[m_iSizePlayer * 4];
		m_iBaliseFound = new int[m_iSizePlayer * 4];
		
		m_manager        = GetComponent<EnemyManager1>();
		m_pListFound     = new CaracObjet[4];
		// With 100 cells of 200 units the center is 10000, so coordinates from -10000 to 10000 map
		// to cells 0 to 99.
		m_fCenterX       = (m_fSizecarrex * 0.5f) * m_iNcarrex;
		m_fCenterZ       = (m_fSizecarrez * 0.5f) * m_iNcarrez;
		m_pFirstEnemi    = new CaracObjet[m_iNcarrex * m_iNcarrez];
		m_pLastEnemi     = new CaracObjet[m_iNcarrex * m_iNcarrez];
		m_fPosXRectif    = m_fCenterX - (m_fSizecarrex * 0.5f);
		m_fPosZRectif    = m_fCenterZ - (m_fSizecarrez * 0.5f);
		m_pFirstCreator  = new Creator[m_iNcarrex * m_iNcarrez];
		m_pLastCreator   = new Creator[m_iNcarrex * m_iNcarrez];
		m_pPlayer        = new CaracObjet[m_iSizePlayer + 1];
		NavSimul.setTerrainCollid(m_pTerrainColl);
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		int iNumStack1 = 0;
		int iNumStack2 = 0;

		m_iRayTurn ++;
		
		GameObject[] Go = GameObject.FindGameObjectsWithTag("Player");
		// Slots past the number of tagged players are cleared so references from an earlier frame
		// do not remain.
		for (int i = 0; i < m_iSizePlayer; i++)
		{
			if (i < Go.Length)
			{
				m_pPlayer[i] = Go[i].GetComponent<CaracObjet>();
			}
			else
			{
				m_pPlayer[i] = null;
			}
		}
		int  iPosX;
		int  iPosZ;
		int  iCase;
		Vector3 Pos;
		
		// Stops at the first null slot, which exists at least at index m_iSizePlayer.
		for(int i = 0; m_pPlayer[i] != null; i++)
		{
			Pos   = m_pPlayer[i].transform.position;
			iPosX = (int)(Pos.x + m_fPosXRectif) / m_iSizecarrex;
			iPosZ = (int)(Pos.z + m_fPosZRectif) / m_iSizecarrez;
			iCase = iPosZ * m_iNcarrex + iPosX;
			// The player's cell and its right, upper and upper-right neighbours.
			m_iBalise[i*4]   = iCase;
			m_iBalise[i*4+1] = iCase + 1;
			m_iBalise[i*4+2] = iCase + m_iNcarrex;
			m_iBalise[i*4+3] = iCase + m_iNcarrex + 1;
			iNumStack1      += 4;
			m_pPlayer[i].UpdateCaracPlayer();
		}
		
		
		// Later copies of a cell are marked -1 so each cell is processed once; two players in one
		// cell give eight entries but four unique cells.
		for(int i = 0; i < iNumStack1; i++)
		{
			if (m_iBalise[i] != -1)
			{
				for(int j = (i+1); j < iNumStack1; j++)
				{
					if (m_iBalise[j] == m_iBalise[i])
						m_iBalise[j] = -1;
				}
				m_iBaliseFound[iNumStack2] = m_iBalise[i];
				iNumStack2++;
			}
		}
		CaracObjet _Temp;
		CaracObjet _Temp1;
		for(int i = 0; i < iNumStack2; i++)
		{
			_Temp = m_pFirstEnemi[m_iBaliseFound[i]];
			if (_Temp != null)
			{
				// The next link is read before UpdateCarac, so the walk continues even if the
				// update unlinks the current enemy.
				_Temp1 = _Temp.m_pIANext;
				for(;;)
				{
					if (_Temp.m_iTourFrame == m_iTourFrameActuel)
						_Temp.UpdateCarac();
					_Temp = _Temp1;
					if (_Temp == null)
						break;
					_Temp1 = _Temp.m_pIANext;
				}
			}
		}

		for(int i = 0; i < iNumStack2; i++)
		{
			Creator _Creat = m_pFirstCreator[m_iBaliseFound[i]];
			if (_Creat != null)
			{
				Creator _Creat1 = _Creat.m_pIANext;
				for(;;)
				{
					_Creat.Creation();
					_Creat = _Creat1;
					if (_Creat == null)
						break;
					_Creat1 = _Creat.m_pIANext;
				}
			}
			
		}
		// Flips the parity so the other enemies are updated next frame.
		m_iTourFrameActuel = (m_iTourFrameActuel + 1 ) % 2;
	}

	public void addEnemy(CaracObjet Enemy)
	{
		// Storage uses the unshifted center, giving the cell that contains the position; the
		// queries' half-cell shift relies on this.
		int iPosX  = (int)((Enemy.transform.position.x + m_fCenterX) / m_iSizecarrex);
		int iPosZ  = (int)((Enemy.transform.position.z + m_fCenterZ) / m_iSizecarrez);
		int iCase = iPosZ * m_iNcarrex + iPosX;
		// In an empty cell the enemy becomes both head and tail; otherwise it is appended after
		// the tail.
		if (m_pFirstEnemi[iCase] == null)
		{
			m_pFirstEnemi[iCase] = Enemy;
			m_pLastEnemi [iCase] = Enemy;			
		}
		else
		{
			m_pLastEnemi[iCase].m_pIANext = Enemy;
			Enemy.m_pIABefore = m_pLastEnemi[iCase];
			m_pLastEnemi[iCase] = Enemy;
		}
		// The saved cell index lets retirEnemi find the list without recomputing it from a
		// position that may have changed.
		Enemy.m_iIndex    = iCase;
		Enemy.m_iXbalise  = iPosX;
		Enemy.m_iZbalise  = iPosZ;
		
	}
	
	public static void addCreator(Creator _Creator)
	{
		int iPosX = (int)((_Creator.transform.position.x + m_fCenterX) / m_iSizecarrex);
		int iPosZ  = (int)((_Creator.transform.position.z+ m_fCenterZ)  / m_iSizecarrez);
		int iCase = iPosZ * m_iNcarrex + iPosX;
		if (m_pFirstCreator[iCase] == null)
		{
			m_pFirstCreator[iCase] = _Creator;
			m_pLastCreator [iCase] = _Creator;			
		}
		else
		{
			m_pLastCreator[iCase].m_pIANext = _Creator;
			_Creator.m_pIABefore = m_pLastCreator[iCase];
			m_pLastCreator[iCase] = _Creator;
		}
		_Creator.m_iIndex    = iCase;
	}
	
	
	public static void 	getList(float _X, float _Z)
	{
		int iPosX = (int)((_X + m_fPosXRectif) / m_iSizecarrex);
		int iPosZ = (int)((_Z + m_fPosZRectif) / m_iSizecarrez);
		m_pListFound[0] = m_pFirstEnemi[iPosZ * m_iNcarrex + iPosX];
		m_pListFound[1] = m_pFirstEnemi[iPosZ * m_iNcarrex + iPosX + 1];
		m_pListFound[2] = m_pFirstEnemi[(iPosZ + 1) * m_iNcarrex + iPosX];
		m_pListFound[3] = m_pFirstEnemi[(iPosZ + 1) * m_iNcarrex + iPosX + 1];
	}
	
	/// <summary>
	/// Returns the creator of the given type with the smallest squared distance across the four
	/// cells, or null if none matches.
	/// </summary>
	public static Creator 	getNearCreator(Vector3 _Pos, Creator.CreaType _Type)
	{
		int iPosX = (int)((_Pos.x + m_fPosXRectif) / m_iSizecarrex);
		int iPosZ = (int)((_Pos.z + m_fPosZRectif) / m_iSizecarrez);
		float fDist1;
		// A large starting distance lets the first matching creator win.
		float fDistSauv = 100000000.0f;
		Creator _Creator;
		Creator _CreatSauv = null;
		
		for(int i = 0; i < 4; i++)
		{
			switch (i)
			{
			case 0 :
				_Creator = m_pFirstCreator[iPosZ * m_iNcarrex + iPosX];
				break;
			case 1 :
				_Creator = m_pFirstCreator[iPosZ * m_iNcarrex + iPosX + 1];
				break;
			case 2 :
				_Creator = m_pFirstCreator[(iPosZ + 1) * m_iNcarrex + iPosX];
				break;
			default :
				_Creator = m_pFirstCreator[(iPosZ + 1) * m_iNcarrex + iPosX + 1];
				break;
			}
			for(;_Creator != null; _Creator = _Creator.m_pIANext)
			{
				fDist1 = (_Creator.transform.position - _Pos).sqrMagnitude;
				if (fDist1 < fDistSauv && _Creator.m_iCreationType == _Type)
				{
					fDistSauv = fDist1;
					_CreatSauv = _Creator;
				}
			}
		}
		return _CreatSauv;
	}
	
	/// <summary>
	/// Alerts enemies in the four surrounding cells whose m_fAlerte is not positive, when they are
	/// within 10 units horizontally (squared distance under 100) and a ray from one unit above the
	/// position toward them reports a hit within 10 units.
	/// </summary>
	public static void 	giveAlerte(Vector3 _Position, CaracObjet target)
	{
		CaracObjet[] _FirstCarac = new CaracObjet[4];
		int iPosX = (int)((_Position.x + m_fPosXRectif) / m_iSizecarrex);
		int iPosZ = (int)((_Position.z + m_fPosZRectif) / m_iSizecarrez);
		_FirstCarac[0] = m_pFirstEnemi[iPosZ * m_iNcarrex + iPosX];
		_FirstCarac[1] = m_pFirstEnemi[iPosZ * m_iNcarrex + iPosX + 1];
		_FirstCarac[2] = m_pFirstEnemi[(iPosZ + 1) * m_iNcarrex + iPosX];
		_FirstCarac[3] = m_pFirstEnemi[(iPosZ + 1) * m_iNcarrex + iPosX + 1];
		for(int i = 0; i < 4; i++)
		{
			CaracObjet _Car = _FirstCarac[i];
			for(; _Car != null; _Car = _Car.m_pIANext)
			{
				if (_Car.m_fAlerte <= 0.0f)
				{
					float fX = _Car.transform.position.x - _Position.x;
					float fZ = _Car.transform.position.z - _Position.z;
					RaycastHit _Hit;
					if(fX * fX + fZ * fZ < 100.0f && Physics.Raycast(_Position + new Vector3(0.0f,1.0f,0.0f), _Car.transform.position - _Position, out  _Hit , 10.0f)) 
						_Car.onAlerte(_Position, target);
				}
			}
		}
	}
	

	public static void 	retirCreator(Creator _Creator)
	{
		// Unlinks using the index saved at insertion: moves head or tail to the neighbour, joins
		// the neighbours, then clears the node's links so it can be added again.
		int iCase = _Creator.m_iIndex;
		if (m_pFirstCreator[iCase] == _Creator)
			m_pFirstCreator[iCase] = _Creator.m_pIANext;
		if (m_pLastCreator[iCase] == _Creator)
			m_pLastCreator[iCase] = _Creator.m_pIABefore;
		if (_Creator.m_pIANext != null)
			_Creator.m_pIANext.m_pIABefore = _Creator.m_pIABefore;
		if (_Creator.m_pIABefore != null)
			_Creator.m_pIABefore.m_pIANext = _Creator.m_pIANext;
		_Creator.m_pIANext = null;
		_Creator.m_pIABefore = null;
	}

	public void  	retirEnemi(CaracObjet Ennemi)
	{
		int iCase = Ennemi.m_iIndex;
		if (m_pFirstEnemi[iCase] == Ennemi)
			m_pFirstEnemi[iCase] = Ennemi.m_pIANext;
		if (m_pLastEnemi[iCase] == Ennemi)
			m_pLastEnemi[iCase] = Ennemi.m_pIABefore;
		if (Ennemi.m_pIANext != null)
			Ennemi.m_pIANext.m_pIABefore = Ennemi.m_pIABefore;
		if (Ennemi.m_pIABefore != null)
			Ennemi.m_pIABefore.m_pIANext = Ennemi.m_pIANext;
		Ennemi.m_pIANext = null;
		Ennemi.m_pIABefore = null;
	}
	
	public CaracObjet  getFirstEnemi(int _Index)
	{
		return (m_pFirstEnemi[_Index]);
	}
	
}
