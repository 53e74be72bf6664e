using UnityEngine;

//feedback quand on prend un coup
public class HitFeedBack : MonoBehaviour
{
	//couleur
	private static Shader m_pShaderInit;
	/// <summary>
	/// Static so the shaders are looked up once and shared by every instance.
	/// </summary>
	private static Shader m_pShaderBlanchi = null;
	
	//vie
	private CaracObjet m_Carac;

	//bool avec/sans couleur
	bool m_bContourShader;

	//pour mon renderer
	private Renderer m_Renderer;

	// Use this for initialization
	void Start ()
	{
		m_Carac = this.GetComponent<CaracObjet>();

		//reuperer ma couleur
		m_Renderer = transform.FindChild("fin").FindChild("polySurface7").GetComponent<Renderer>();

		//si pas encore bigner par une autre utilisation
		if (m_pShaderBlanchi == null)
		{
			//on bigne la couleur blanche
			m_pShaderBlanchi = Shader.Find("Custom/FlashHitMob");
			m_pShaderInit = Shader.Find("Standard");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//on verif si j'suis pas déja en mode flash blanc
		// m_bContourShader records the applied state so the shader is swapped only on a change,
		// not every frame.
		bool bContour = m_bContourShader;
		if (!bContour)
		{
			//si je reconnait le shader de base, je suis a l'état initial
			if (m_Carac.m_fBloodTime > 0)
			{
				//je met mon shader en blanc
				m_Renderer.material.shader = m_pShaderBlanchi;

				m_bContourShader = true;
			}
		}
		//sinon j'suis flash
		else if (bContour)
		{
			//si y'a plus de contour rouge car on a vu
			if (m_Carac.m_fBloodTime <= 0)
			{
				//je met mon shader de base
				m_Renderer.material.shader = m_pShaderInit;

				m_bContourShader = false;
			}
		}

	}
}
