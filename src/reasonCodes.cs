/*
 * Wraps one reasonCode string in its own object for historyGetXu's list.
 */
using System;

[Serializable]
public class reasonCodes
{
    public string reasonCode;
}
