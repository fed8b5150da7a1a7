/*
 * Paging request with a start index, a page size and a list of reasonCodes objects.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class historyGetXu
{
    public int firstIndex;
    public int pageSize;
    public List<reasonCodes> reasonCodes;
}
