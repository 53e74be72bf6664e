/*
 * Pairs a stat type with one stat modifier and keeps that modifier through Unity serialization.
 * Before saving, the modifier's order and value are copied into a plain struct. After loading,
 * that order number picks which modifier class to rebuild with the saved value, using the same 1–4
 * numbering as ApplicationMode.
 */
using UnityEngine;

// Simple way to store item attributes in a management class
[System.Serializable]
public class ItemAttribute : ISerializationCallbackReceiver
{
    /// <summary>
    /// These numbers matter because OnAfterDeserialize switches on the raw saved order, with cases
    /// 1 to 4 matching these values.
    /// </summary>
    public enum ApplicationMode {BasePercent = 1, BaseAdd = 2, EndPercent = 3, EndAdd = 4}; // Indicates apllication mode.
    public RPGStatType type;
    public RPGStatModifier attribute;
    /// <summary>
    /// Only order and value are filled in by OnBeforeSerialize and read back on load.
    /// </summary>
    [SerializeField]
    public SerializedModifier SerializedAttribute;

    [System.Serializable]
    public struct SerializedModifier
    {
        public int order;
        public float minValue;
        public float maxValue;
        public float value;
    }

    public ItemAttribute(RPGStatType attributeType, float attributeValue, ApplicationMode mode=ApplicationMode.BaseAdd)
    {
        this.type = attributeType;
        // A mode outside the four named values, such as one cast from 5, falls to default and
        // leaves attribute null.
        switch (mode)
        {
            case ApplicationMode.BasePercent:
                attribute = new RPGStatModBasePercent(attributeValue);
                break;
            case ApplicationMode.BaseAdd:
                attribute = new RPGStatModBaseAdd(attributeValue);
                break;
            case ApplicationMode.EndPercent:
                attribute = new RPGStatModTotalPercent(attributeValue);
                break;
            case ApplicationMode.EndAdd:
                attribute = new RPGStatModTotalAdd(attributeValue);
                break;
            default:
                break;
        }
        
    }

    public ItemAttribute(RPGStatType attributeType, RPGStatModifier attribute)
    {
        this.type = attributeType;
        this.attribute = attribute;
    }

    // When deserializing the attributes, build the actual modifiers for this item attribute class.
    public void OnAfterDeserialize()
    {
        // For example, order 2 with value 10 rebuilds RPGStatModBaseAdd(10), while an order
        // outside 1–4 keeps attribute as it was.
        switch (SerializedAttribute.order)
        {
            case 1:
                attribute = new RPGStatModBasePercent(SerializedAttribute.value);
                break;
            case 2:
                attribute = new RPGStatModBaseAdd(SerializedAttribute.value);
                break;
            case 3:
                attribute = new RPGStatModTotalPercent(SerializedAttribute.value);
                break;
            case 4:
                attribute = new RPGStatModTotalAdd(SerializedAttribute.value);
                break;
            default:
                break;
        }
    }

    // When serializing an item attribute, we need to strip the modifier class and store it in generalized data.
    public void OnBeforeSerialize()
    {
        // Without a modifier the struct keeps its earlier contents rather than being cleared.
        if (attribute == null)
            return;
        SerializedAttribute.order = attribute.Order;
        SerializedAttribute.value = attribute.Value;
    }
}
