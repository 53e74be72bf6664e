/*
 * Loads the InputManager asset from Resources when the type initializes, and again on every
 * GetInputManager call.
 */
using UnityEngine;

public class CreateInputManager
{
    public static InputManager Iasset=GetInputManager();

    public static InputManager GetInputManager()
    {
        return Iasset = Resources.Load("InputManager") as InputManager;
    }
  
}
