/*
 * Asset that holds an item's attributes as one serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

// Attributes list storage
public class ItemAttributeList : ScriptableObject
{
    [SerializeField]
    public List<ItemAttribute> itemAttributeList = new List<ItemAttribute>();
}
