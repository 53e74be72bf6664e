// Plain stand-in of the inventory package's ItemDataBaseList asset (the item database); the game
// only holds a reference to it (CreateItemDatabase.asset).
using UnityEngine;

public class ItemDataBaseList : ScriptableObject
{
}
