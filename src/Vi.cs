/*
 * Holds a list of face values and a point total.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Vi {
    public List<int> faces;
    public int point;
}
