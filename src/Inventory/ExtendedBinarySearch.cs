using System;
using System.Collections.Generic;

/// <summary>
/// Binary search over a list sorted by an int key.
/// </summary>
public static class ExtendedBinarySearch
{
    /// <summary>
    /// The index of an element whose key equals value, or the bitwise complement of the index
    /// where such an element would be inserted to keep the order.
    /// </summary>
    public static int BinarySearch<T>(IList<T> list, int value, Func<T, int> key)
    {
        int low = 0;
        int high = list.Count - 1;
        while (low <= high)
        {
            int mid = low + ((high - low) >> 1);
            int k = key(list[mid]);
            if (k == value)
            {
                return mid;
            }
            if (k < value)
            {
                low = mid + 1;
            }
            else
            {
                high = mid - 1;
            }
        }
        return ~low;
    }
}
