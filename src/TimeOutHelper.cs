using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running request timers of TemplateWarpClient, keyed by the request code's name.
/// </summary>
public class TimeOutHelper : Dictionary<string, Coroutine>
{
    public bool IsWorking(string key)
    {
        return ContainsKey(key);
    }

    public void Start(string key, Coroutine timer)
    {
        this[key] = timer;
    }
}
