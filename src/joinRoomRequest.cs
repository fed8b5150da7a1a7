/*
 * Join request with streamer_id, room_id, an integer type and a room password.
 */
using System;

[Serializable]
public class joinRoomRequest
{
    public int streamer_id;
    public int room_id;
    public int type;
    public string password;
}
