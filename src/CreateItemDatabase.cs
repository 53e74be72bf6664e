/*
 * Holds a static item database reference that stays null until something assigns it.
 */
using UnityEngine;

public class CreateItemDatabase
{
    public static ItemDataBaseList asset;
}
