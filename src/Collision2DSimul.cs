/*
 * Mirrors a 3D object on the 2D physics plane, with world x/z mapped to 2D x/y, so that a
 * Rigidbody2D can resolve collisions. Each update moves the 3D object by however far physics
 * pushed the body since the last sync, then snaps the body back onto the object.
 */
using UnityEngine;

public class Collision2DSimul : MonoBehaviour {
    private Transform m_pObjet;
    public Rigidbody2D m_RigidBody;
    private Vector2 m_OldPosition;


	// Use this for initialization
	void Start () {
	
	}

    public void initCollision2D(Transform _Objet)
    {
        m_pObjet = _Objet;
        m_RigidBody = GetComponent<Rigidbody2D>();
        transform.position = new Vector3(m_pObjet.position.x, m_pObjet.position.z, 0);
        m_RigidBody.position = new Vector2(m_pObjet.position.x, m_pObjet.position.z);
        m_OldPosition = m_RigidBody.position;
    }

    public void resetPos()
    {
        if (m_RigidBody != null)
        {
            // Resetting m_OldPosition as well means the next UpdateCollisionSimul applies no
            // displacement for this jump.
            m_RigidBody.position = m_OldPosition = new Vector2(m_pObjet.position.x, m_pObjet.position.z);
        }
    }
    public void UpdateCollisionSimul()
    {//appeler toute la boucle 60fois parsec
        // Only the body's movement since the last sync is applied; the y height of the 3D object
        // is left untouched.
        m_pObjet.position += new Vector3(m_RigidBody.position.x - m_OldPosition.x, 0, m_RigidBody.position.y - m_OldPosition.y);
        
        m_RigidBody.position = m_OldPosition = new Vector2(m_pObjet.position.x, m_pObjet.position.z);
    }
}
