/*
 * Test that subscribes a handler to the entity's level-up event in Awake and adds 100 experience
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RPGEntityLevelTest : MonoBehaviour
{
    public RPGEntity entity;

    private void Awake()
    {
        // test event
        entity.EntityLevel.OnEntityLevelUp += OnEntityLevelUp;
    }

    private void Update()
    {
        entity.EntityLevel.ModifyExp(100);
    }

    private void OnEntityLevelUp(object sender, RPGLevelChangeEventArgs args)
    {
    }
}
