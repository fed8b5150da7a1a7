/*
 * Request body that holds a single integer zone_id.
 */
using System;

[Serializable]
public class getStreamerRequest
{
    public int zone_id;
}
