/*
 * Serializable holder of a single integer type field.
 */
using System;

[Serializable]
public class Mini_RootData
{
    public int type;
}
