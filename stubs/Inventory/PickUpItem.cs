// Plain stand-in of the inventory package's PickUpItem component (an item lying in the world that
// a player can pick up); the game only removes it from the copy of a weapon it equips.
using UnityEngine;

public class PickUpItem : MonoBehaviour
{
}
