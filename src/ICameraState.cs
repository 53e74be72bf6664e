/*
 * Base camera state whose Update does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class ICameraState
{
	public  ICameraState()
  {
  }
public virtual void Update(){
}
}
