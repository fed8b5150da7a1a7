/*
 * Request body that pairs a streamer_id with a chip_type.
 */
using System;

[Serializable]
public class listRoomRequest
{
    public int streamer_id;
    public int chip_type;
}
