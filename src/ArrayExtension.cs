/*
 * Static helpers that never change the passed array: each returns a new array one slot longer or
 * shorter, except that a failed removal returns the original.
 */
using System;
using UnityEngine;

public static class ArrayExtension
{
    /// <summary>
    /// Every element shifts up one slot to free index 0, so AddStart([a, b], c) gives [c, a, b].
    /// </summary>
    public static T[] AddStart<T>(T[] _array, T obj)
    {
        T[] tempStat = new T[_array.Length + 1];
        for (int i = 0; i < _array.Length; i++)
        {
            tempStat[i + 1] = _array[i]; //Set value back
        }
        tempStat[0] = obj;
        return tempStat;
    }

    public static T[] Add<T>(this T[] _array, T obj)
    {
        T[] tempStat = new T[_array.Length + 1];
        for (int i = 0; i < _array.Length; i++)
        {
            tempStat[i] = _array[i]; //Set value back
        }
        tempStat[_array.Length] = obj;
        return tempStat;
    }

    /// <summary>
    /// Only the first element equal to obj is removed and later duplicates stay, so Remove([a, b,
    /// a], a) gives [b, a].
    /// </summary>
    public static T[] Remove<T>(this T[] _array, T obj)
    {
        int index = Array.FindIndex(_array, t => t.Equals(obj));
        if (index < 0)
            return _array;

        T[] tempStat = new T[_array.Length - 1];
        for (int i = 0, j = 0; i < _array.Length; i++)
        {
            if (i != index)
            {
                tempStat[j] = _array[i]; //Set value back
                j++;
            }
        }
        return tempStat;
    }


    public static T[] RemoveAt<T>(T[] _array, int index)
    {
        // An index outside 0..Length-1 returns the same array instance, not a copy.
        if (index < 0 || index > _array.Length - 1)
            return _array;

        T[] tempStat = new T[_array.Length - 1];
        for (int i = 0, j = 0; i < _array.Length; i++)
        {
            if (i != index)
            {
                tempStat[j] = _array[i]; //Set value back
                j++;
            }
        }
        return tempStat;
    }
}
