using System;

/// <summary>
/// Array helpers used across the scripts.
/// </summary>
public static class ExtendedArray
{
    /// <summary>
    /// A new array of the given length holding the elements of the old one that fit; the old
    /// array is left as it is.
    /// </summary>
    public static T[] Resize<T>(T[] array, int length)
    {
        T[] result = new T[length];
        if (array != null)
        {
            Array.Copy(array, result, Math.Min(array.Length, length));
        }
        return result;
    }
}
