using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the faces that the lottery's reels stop on.
/// </summary>
public static class SlotRoller
{
    /// <summary>
    /// Fills the first count entries of result with face indices below faceCount, showing exactly
    /// kinds different faces: one face, taken from faces when given (any face otherwise), stands on
    /// count - kinds + 1 reels, and each other reel shows a face of its own. The reels are shuffled.
    /// </summary>
    public static void Roll(int[] result, int kinds, int count, int faceCount, int[] faces = null)
    {
        List<int> free = new List<int>();
        for (int i = 0; i < faceCount; i++)
        {
            free.Add(i);
        }
        int main = faces != null && faces.Length > 0 ? faces[Random.Range(0, faces.Length)] : free[Random.Range(0, free.Count)];
        free.Remove(main);
        int repeat = count - kinds + 1;
        for (int i = 0; i < count; i++)
        {
            if (i < repeat)
            {
                result[i] = main;
            }
            else
            {
                int pick = Random.Range(0, free.Count);
                result[i] = free[pick];
                free.RemoveAt(pick);
            }
        }
        for (int i = count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int swap = result[i];
            result[i] = result[j];
            result[j] = swap;
        }
    }
}
