/*
 * RootTopup lists top-up options, each pairing a type and money amount with gold.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RootTopup {
    public List<ValueTopup> value;
}

[Serializable]
public class ValueTopup {
    public string type;
    public float money;
    public int gold;
}
