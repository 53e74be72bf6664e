using UnityEngine;

public class terraintest : MonoBehaviour {
	Terrain Ter;
	TerrainData TerData;
	public Transform m_Objt;

	// Use this for initialization
	void Start () {
		Ter = GetComponent<Terrain>();
		TerData = Ter.terrainData;
	}

	// Update is called once per frame
	void Update () {
		float[,] heights = TerData.GetHeights(0,0,TerData.heightmapWidth,TerData.heightmapHeight);
		// World position is used directly as heightmap index, valid only for a terrain at origin
		// with one unit per sample; out of range throws.
		heights[(int)m_Objt.position.z,(int)m_Objt.position.x] = 0.1f;
		TerData.SetHeights(0,0,heights);
	}
}
