/*
 * Request body with fields stateId, red and an integer value array.
 */
using System;

[Serializable]
public class changeStateRequest
{
    public int stateId;
    public int red;
    public int[] value;
}
