// Plain stand-in of the inventory package's InputManager asset (the keys of the inventory
// windows); the game only loads it from Resources (CreateInputManager).
using UnityEngine;

public class InputManager : ScriptableObject
{
}
