/*
 * Serializable config entry holding an integer min and a double rate.
 */
using System;

[Serializable]
public class DataConfig
{
    public int min;
    public double rate;
}
