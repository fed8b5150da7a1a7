/*
 * RootUserData wraps a UserData profile with session, moderator and streamer details, plus the
 * current room, room type and zone. The room type id is nested two levels deep, read as
 * currentRoomType.roomType.id. RootUserInfo, RootFriend, RootStat and Stat add profile extras,
 * friend lists and per-zone win, loss and draw records. Arch entries in those records hold a type
 * and an actual count.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RootUserData {
    public RootUserData() {
    }

    public UserData desc;
    public int streamerId;
    public bool isMod;
    public int sessionid;
    public CurrentRoomType currentRoomType;
    public CurrentZone currentZone;
    public bool hasSecondPassword;
    public RoomInfo currentRoom;
    public int modZoneId;
    public string modZone;
}



[Serializable]
public class CurrentZone {
    public CurrentZone() {
    }

    public int id;
}

[Serializable]
public class CurrentRoomType {
    public CurrentRoomType() {
    }

    public Roomtype roomType;
}

[Serializable]
public class Roomtype {
    public Roomtype() {
    }

    public int id;
}

[Serializable]
public class RootUserInfo {
    public List<Arch> archs;
    public int allTarget;
    public string passport;
    public int level;
    public int allExp;
    public string mobile;
    public string email;
    public string address;
    public bool isFriend;
    /// <summary>
    /// faceBookId is an int here but a string in UserData, so one cannot be copied into the other
    /// without conversion.
    /// </summary>
    public int faceBookId;
    public int exp;
    public UserData user;
    public int allLevel;
    public int target;
}

[Serializable]
public class RootFriend {
    public List<UserData> friends;
}

[Serializable]
public class Extra {
    /// <summary>
    /// Extra's counters use capitalised names, unlike the other fields, and a serialized name
    /// follows the field name exactly.
    /// </summary>
    public int TuQuy;
    public int FourCouples;
    public int CardsTwo;
    public int ThreeCouples;
    public List<CardData> cards;
    public List<CardData> punishedCards;
}

[Serializable]
public class Stat {
    public int zoneId;
    public string zoneDesc;
    public int win;
    public int loss;
    public int draw;
    public int level;
    public List<Arch> archs;
}

[Serializable]
public class Arch {
    public int actual;
    public int type;
}

[Serializable]
public class RootStat {
    public List<Stat> data;
    public int userid;
}

[Serializable]
public class UserData {
    public int id;
    public string userName;
    public string password;
    public string displayName;
    public string avatar;
    public string faceBookId;
    public string mobile;
    public string passport;
    public string email;
    public string address;
    public int gender;
    public long gold;
    public long koin;
    public long avaiableAmount;
    public long buyinGold;
    public long buyinKoin;
    public long chipChange;
    public bool isMod;
    public int modZoneId;
    public string modZone;
    public int streamerId;
    public string desc;
    public Properties properties;
    public Properties oldProperties;
}
