/*
 * Wraps a list of TXHistory entries with an integer type code.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RootTXHistory {
    public List<TXHistory> history;
    public int type;
}
