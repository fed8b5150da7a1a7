using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines through the given starter, at most maxActive at a time. The rest wait in
/// order and start one by one as running ones finish.
/// </summary>
public class CoroutineQueue
{
    private readonly int maxActive;
    private readonly Func<IEnumerator, Coroutine> coroutineStarter;
    private readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();
    private int numActive;

    public CoroutineQueue(int maxActive, Func<IEnumerator, Coroutine> coroutineStarter)
    {
        this.maxActive = maxActive;
        this.coroutineStarter = coroutineStarter;
    }

    public void Run(IEnumerator coroutine)
    {
        if (numActive < maxActive)
            coroutineStarter(CoroutineRunner(coroutine));
        else
            queue.Enqueue(coroutine);
    }

    private IEnumerator CoroutineRunner(IEnumerator coroutine)
    {
        numActive++;
        try
        {
            while (coroutine.MoveNext())
                yield return coroutine.Current;
        }
        finally
        {
            // A coroutine that ends in an error frees its slot too.
            numActive--;
            if (queue.Count > 0)
                Run(queue.Dequeue());
        }
    }
}
