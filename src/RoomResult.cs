/*
 * Room and GetRoomInfoData both describe a room with its users. Only Room is marked Serializable,
 * and only GetRoomInfoData tracks cards and turn users.
 */
using System.Collections.Generic;

[System.Serializable]
public class Room {
    public int intervalPlay;
    public RoomInfo room;
    public List<UserData> users;
    public UserData user;
}

public class GetRoomInfoData {
    public List<CardData> cards;
    public int lastTurnUser;
    public int currTurnUser;
    public RoomInfo room;
    public List<UserData> users;
    public bool isNewTurn;
    public long turnStartTime;
}
