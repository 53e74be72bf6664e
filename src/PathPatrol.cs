/*
 * Patrol waypoint snapped to terrain height at Start; m_pNextPath links waypoints into a chain
 * that may end or loop.
 */
using UnityEngine;

public class PathPatrol : MonoBehaviour 
{
	public PathPatrol m_pNextPath;
	
	public float m_fWaitTime;
	// Use this for initialization
	void Start () 
	{
		transform.position = new Vector3(transform.position.x,NavSimul.HauteurSol(transform.position),transform.position.z);
	}
	public PathPatrol getNextPath()
	{
		return m_pNextPath;
	}
}
