/*
 * Converts an int to enum T, returning default(T) for any value that T does not define.
 */
using System;

/// <summary>
/// 列挙型の変換を補佐
/// </summary>
public static class EnumHelper
{

    public static T FromInt<T>(int intVal)
    {
        if (Enum.IsDefined(typeof(T), intVal))
        {
            return (T) Enum.ToObject(typeof(T), intVal);
        }
        return default(T); 
    }
}
