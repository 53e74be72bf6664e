/*
 * Rock animation driven by its own Update rather than the spell hooks. Phase -1 samples
 * NavSimul.HauteurSol at the current position as the surface height. Phase 0 raises the object
 * from m_fPofondeurDepart below that height up to it over m_fTimeSortieSol. Phase 1 holds it for
 * m_fTimeEnSurface. Phase 2 sinks it back by the same depth over m_fTimeRentrerDansSol, then
 * destroys the object.
 */
using UnityEngine;

public class impactondechocCaillou : MonoBehaviour {

	float m_fSurfaceHauteur ;
	float m_fTiming;

	public float m_fTimeSortieSol = 0.5f;
	public float m_fTimeEnSurface = 1f;
	public float m_fTimeRentrerDansSol =1f;
	public float m_fPofondeurDepart = 2f;
	int m_iPhase = -1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		switch(m_iPhase){
            case -1:
                // Runs on the first Update only, so the height is sampled once, and later changes
                // in position do not update it.
                m_fSurfaceHauteur = NavSimul.HauteurSol(transform.position);
                m_fTiming = m_fTimeSortieSol;
                m_iPhase = 0;
                break;
            case 0:
                // Depth scales with the remaining fraction of time. With the defaults, when 0.25
                // of 0.5 seconds remain, the object sits 1 unit below the surface.
                transform.position = new Vector3(transform.position.x,m_fSurfaceHauteur - m_fPofondeurDepart*m_fTiming/m_fTimeSortieSol,transform.position.z);

                if((m_fTiming-=Time.deltaTime) <= 0f)
                {
                    m_iPhase =1;
                    m_fTiming = m_fTimeEnSurface;
                    // Snaps exactly to the surface, because the last frame's position was computed
                    // from a fraction taken before the timer ran out.
                    transform.position = new Vector3(transform.position.x,m_fSurfaceHauteur,transform.position.z);
                }
                break;
            case 1:
                if((m_fTiming-=Time.deltaTime) <= 0f)
                {
                    m_iPhase = 2;
                    m_fTiming = m_fTimeRentrerDansSol;
                }
                break;
            case 2:
                // Here depth grows with elapsed time. Halfway through the default 1 second it is 1
                // unit down, reaching the full 2 at the end.
                transform.position = new Vector3(transform.position.x,m_fSurfaceHauteur - m_fPofondeurDepart*(m_fTimeRentrerDansSol-m_fTiming)/m_fTimeRentrerDansSol,transform.position.z);

                if((m_fTiming-=Time.deltaTime) <= 0f)
                {
                    DestroyObject(gameObject);
                }
                break;
		}

		
	}
}
