/*
 * Extension helpers: finding a direct child GameObject by exact name, and pairing two sequences
 * through a combining function.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static GameObject GetChild(this GameObject parent, string name)
    {
        foreach (Transform child in parent.transform)
            if (child.name == name)
                return child.gameObject;
        return null;
    }

    public static IEnumerable<TResult> Zip<TA, TB, TResult>(this IEnumerable<TA> seqA, IEnumerable<TB> seqB, Func<TA, TB, TResult> func)
    {
        if (seqA == null) throw new ArgumentNullException("seqA");
        if (seqB == null) throw new ArgumentNullException("seqB");

        // Stops when either sequence runs out; as an iterator, the null checks above run only on
        // first enumeration.
        using (var iteratorA = seqA.GetEnumerator())
        using (var iteratorB = seqB.GetEnumerator())
            while (iteratorA.MoveNext() && iteratorB.MoveNext())
                yield return func(iteratorA.Current, iteratorB.Current);
    }
}
