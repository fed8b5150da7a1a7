/*
 * Paging request with a single reasonCode string, a start index and a page size.
 */
using System;

[Serializable]
public class historyPlay
{
    public string reasonCode;
    public int firstIndex;
    public int pageSize;
}
