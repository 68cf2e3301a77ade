/*
 * Small helpers on IList: an in-place swap, comma joining, and random element picks through
 * UnityEngine.Random.
 */
using System.Collections.Generic;
using System.Text;

public static class ListExtensions
{
    /// <summary>
    /// Swaps in place and returns the same list so calls can be chained; out-of-range indexes fail
    /// in the indexer.
    /// </summary>
    public static IList<T> Swap<T>(this IList<T> list, int source, int target)
    {
        var tmp = list[target];
        list[target] = list[source];
        list[source] = tmp;
        return list;
    }

    /// <summary>
    /// Every element is followed by ", ", so [1, 2] gives "1, 2, " with a trailing separator, and
    /// an empty list gives an empty string.
    /// </summary>
    public static string JoinToString<T>(this IList<T> list)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            sb.Append(list[i]).Append(", ");
        }
        return sb.ToString();
    }

    public static T Random<T>(this IList<T> list)
    {
        if (list.Count == 0)
        {
            throw new System.IndexOutOfRangeException("List is Empty");
        }
        else if (list.Count == 1)
        {
            return list[0];
        }

        // The int overload of Range excludes the upper bound, so the index stays within 0 to Count
        // - 1.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Returns default(T) instead of throwing when the list is empty.
    /// </summary>
    public static T RandomOrDefault<T>(this IList<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }

        return list.Random();
    }
}
