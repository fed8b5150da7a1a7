/*
 * Request body that holds only the streamer_id.
 */
using System;

[Serializable]
public class joinRoomTypeRequest
{
    public int streamer_id;
}
