/*
 * A character that gains levels: its EntityLevel follows the default experience curve, up to
 * level 100. It exists from construction, so other scripts can subscribe to it in their Awake.
 */
using UnityEngine;

public class RPGEntity : MonoBehaviour
{
    public RPGEntityLevel EntityLevel = new RPGDefaultLevel(100);
}
