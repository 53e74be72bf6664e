using UnityEngine;

/// <summary>
/// What every spell does in its life; SpellsScript calls these from its triggers, collisions and
/// updates on the server.
/// </summary>
public interface ISPell
{
    void EntityEnter(GameObject _Target);
    void EntityStay(GameObject _Target);
    void EntityExit(GameObject _Target);
    void SpellStart();
    void SpellUpdate();
    void SpellEnd();
}
