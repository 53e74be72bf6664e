/*
 * Camera state that holds a CameraPattern but does nothing on Update.
 */
using UnityEngine;

public class Transition : ICameraState
{
CameraPattern Cam;

public  Transition(CameraPattern _cam)
  {
  Cam = _cam;
  }

public override void Update()
{
}
}
