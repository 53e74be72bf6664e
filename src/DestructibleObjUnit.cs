/*
 * Gives an object a random lifetime between mintimer and maxtimer seconds, counted in fixed steps.
 * If the object has a Rigidbody, it is pushed away from its parent's position with force 50 and a
 * random radius of 10 to 50, so it needs a parent.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DestructibleObjUnit : MonoBehaviour
{
    float timer;
    float actual;
    public float mintimer=3;
    public float maxtimer=6;
    void Start()
    {
        timer = Random.RandomRange(mintimer, maxtimer);
        Rigidbody r=gameObject.GetComponent<Rigidbody>();
        if (r)
        {
            r.AddExplosionForce(50,transform.parent.position, Random.Range(10f,50f));
        }
    }
	
	void FixedUpdate () {
        actual += Time.fixedDeltaTime;
        if (actual > timer)
        {
            Destroy(gameObject);
        }
	}
}
