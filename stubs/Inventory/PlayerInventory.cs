// Plain stand-in of the inventory package's PlayerInventory component (the player's inventory and
// equipment); the game only looks it up on players.
using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
}
