using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Random functions in various distributions.
/// </summary>
public class RandFuncs
{

    /// <summary>
    /// Shuffle the elements of <paramref name="ints"/> in place.
    /// <para>
    /// Fisher and Yates algorithm.
    /// </para>
    /// </summary>
    /// <param name="ints">The Array to shuffle. e.g. [5, 3, 4, 1, 2]</param>
    public static void Shuffle (int[] ints)
    {
        int[] ary = ints;
        // Walks i from Length down to 2, and j can equal i-1, so an element may stay in place.
        // Arrays of 0 or 1 elements are unchanged.
        for (int i = ary.Length; i > 1; --i)
        {
            int j = UnityEngine.Random.Range(0, i);
            int tmp;
            tmp = ary[i-1];
            ary[i-1] = ary[j];
            ary[j] = tmp;
        }

        return;
    }

}

/// <summary>
/// Implementation of Vose's alias sampling method.
/// </summary>
public class FastSample
{
    float[] distro;
    int[] aliases;
    float mean;

    /// <summary>
    /// Weights are expected to sum to 1. Entries above the mean 1/n are large and the rest are
    /// small. Entries never paired keep alias -1.
    /// </summary>
    public FastSample(params float[] initDistro)
    {
        distro = new float[initDistro.Length];
        aliases = new int[initDistro.Length];
        float equalDistro = 1f/initDistro.Length;
        mean = equalDistro;

        for (int i=0; i<initDistro.Length; i++)
        {
            distro[i] = initDistro[i];
            aliases[i] = -1;
        }

        // add large/small to lists...
        ArrayList large, small;
        large = new ArrayList();
        small = new ArrayList();
        for (int i=0; i<distro.Length; i++)
        {
            if (distro[i]>mean)
                large.Add(i);
            else
                small.Add(i);
        }
        while (large.Count>0 && small.Count>0)
        {
            int lmin = (int)large[large.Count - 1];
            large.RemoveAt(large.Count - 1);
            int smin = (int)small[small.Count - 1];
            small.RemoveAt(small.Count - 1);
            // The large entry gives up exactly what the small one lacks. For [0.7, 0.3]: the mean
            // is 0.5, entry 0 drops to 0.5 and aliases[1] becomes 0.
            distro[lmin] -= (equalDistro-distro[smin]);
            aliases[smin] = lmin;
            if (distro[lmin]>mean)
                large.Add(lmin);
            else
                small.Add(lmin);
        }
    }
}
