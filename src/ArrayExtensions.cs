/*
 * Wraps Array's static searches as extension methods on arrays.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// List-style lookups on arrays.
/// </summary>
public static class ArrayExtensions
{
    public static int IndexOf<T>(this T[] array, T item)
    {
        return Array.IndexOf(array, item);
    }

    public static T Find<T>(this T[] array, Predicate<T> match)
    {
        return Array.Find(array, match);
    }

    /// <summary>
    /// Copies the matches into a new List, so changing the list leaves the array alone.
    /// </summary>
    public static List<T> FindAll<T>(this T[] array, Predicate<T> match)
    {
        return new List<T>(Array.FindAll(array, match));
    }
}
