/*
 * When m_bSculterOn is set, the script bakes heights from whatever layer mask 1 raycasts hit into
 * this Terrain's heightmap. It also publishes the heightmap data and world size per sample as
 * static fields. Otherwise it strips colliders on layer 0 from the listed objects. Both paths run
 * once, in Start.
 */
using UnityEngine;

public class terrainsculpter : MonoBehaviour {
	Terrain Ter;
	/// <summary>
	/// These statics are written only by SculpteTerrain, so they hold values only after a sculpting
	/// Start has run.
	/// </summary>
	public static TerrainData m_TerData;
	int MapHeight;
	int MapWidth;
	public static float m_fZReal;
	public static float m_fXReal;
	public bool m_bSculterOn;
	float distray = 0.2f;
	public GameObject[] m_pRetirCollid;
	// Use this for initialization
	void Start () {
		if (m_bSculterOn)
		{
			// The terrain is moved off layer 0 before baking, and the raycasts use mask 1.
			this.gameObject.layer = 2;
			SculpteTerrain();
		}
		else
		{
			this.gameObject.layer = 0;
			for (int i = 0; i < m_pRetirCollid.Length; i++)
			{
				RetirCollider(m_pRetirCollid[i]);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}

	void SculpteTerrain () {
		Ter = GetComponent<Terrain>();
		m_TerData = Ter.terrainData;
		MapHeight = m_TerData.heightmapHeight-1;
		MapWidth = m_TerData.heightmapWidth-1;
		// For example, 513 samples over 1000 units give 512 intervals, or about 1.95 world units
		// per sample.
		m_fZReal = m_TerData.size.z / MapHeight;
		m_fXReal = m_TerData.size.x / MapWidth;

		float[,] heights = m_TerData.GetHeights(0,0,m_TerData.heightmapWidth, m_TerData.heightmapHeight);

		RaycastHit Hit;
		// The loops stop one short of the sample count, so the last row and column keep their
		// existing heights. The row index i runs along z and j along x, matching GetHeights' [z,
		// x] layout.
		for (int i = 0; i < MapHeight; i ++)
		{
			for (int j = 0; j < MapWidth; j ++)
			{
				if(Physics.Raycast(new Vector3(j * m_fXReal, 500, i * m_fZReal), Vector3.down, out Hit, 2000, 1))
				{
					// The hit height is divided by 600, so a hit at y = 300 stores 0.5. Samples
					// with no hit keep their previous height.
					heights[i,j] = Hit.point.y / 600f;
				}
			}
		}
		m_TerData.SetHeights(0,0,heights);
	}

	void RetirCollider(GameObject Obj)
	{
		// Collider components of five types anywhere under Obj are destroyed, but only those on
		// layer-0 objects.
		BoxCollider[] box = Obj.GetComponentsInChildren<BoxCollider>();
		SphereCollider[] Sphere = Obj.GetComponentsInChildren<SphereCollider>();
		CapsuleCollider[] Capsule = Obj.GetComponentsInChildren<CapsuleCollider>();
		MeshCollider[] Mesh = Obj.GetComponentsInChildren<MeshCollider>();
		TerrainCollider[] Terrain = Obj.GetComponentsInChildren<TerrainCollider>();
		for (int i = box.Length-1; i >= 0; i--)
		{
			if (box[i].gameObject.layer == 0)
				Destroy(box[i]);
		}
		for (int i = Sphere.Length-1; i >= 0; i--)
		{
			if (Sphere[i].gameObject.layer == 0)
				Destroy(Sphere[i]);
		}
		for (int i = Capsule.Length-1; i >= 0; i--)
		{
			if (Capsule[i].gameObject.layer == 0)
				Destroy(Capsule[i]);
		}
		for (int i = Mesh.Length-1; i >= 0; i--)
		{
			if (Mesh[i].gameObject.layer == 0)
				Destroy(Mesh[i]);
		}
		for (int i = Terrain.Length-1; i >= 0; i--)
		{
			if (Terrain[i].gameObject.layer == 0)
				Destroy(Terrain[i]);
		}
	}
}
