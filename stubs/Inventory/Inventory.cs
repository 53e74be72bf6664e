// Plain stand-in of the inventory package's Inventory window: only its open flag, which the game
// reads to ignore clicks while the inventory is open.
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static bool inventoryOpen;
}
