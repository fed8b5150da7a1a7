/*
 * Serializable shapes for configuration and lobby listings. RootConfig and RootConFigCreateTable
 * pair a data payload with a type code, while RootLobby, RootGame and RootRoomSlot wrap lists.
 * RootRoom holds a description and two bet lists split into gold and koin, and ConFigCreateTable
 * carries the limits for creating a table.
 */
using System;
using System.Collections.Generic;

[UnityEngine.SerializeField]
public class RootWorldChat {
    public string message;
    public UserData user;
}

[Serializable]
public class RootConfig
{
    public DataConfig data;
    public int type;
}

[Serializable]
public class RootConFigCreateTable
{
    public ConFigCreateTable data;
    public int type;
}

[Serializable]
public class ConFigCreateTable
{
    public int minBet;
    public int maxPlayers;
    public int minMultipleMinBetBuyIn;
    public long minBuyin;
    public long multiple;
    public long minDistanceBetTime;
    public long[] taxRateMinBet;
    public float[] taxRateValue;
}

[Serializable]
public class RootLobby
{
    public List<Lobby> lobbies;
}

[Serializable]
public class RootGame
{
    public List<Game> games;
}

[Serializable]
public class RootRoom
{
    public string desc;
    public ListBet listBet;
    public ListBetAvailable listBetAvailable;
}

[Serializable]
public class RootRoomSlot
{
    public List<RoomSlot> rooms;
}

[Serializable]
public class Lobby
{
    public string desc;
    public int gameId;
    public int id;
    public string name;
    public int order;
    public string releaseDate;
    public int status;
    public int level;
    public int win;
}

[Serializable]
public class Game
{
    public string desc;
    public int id;
    public string name;
    public int status;
    public int type;
}

/// <summary>
/// ListBet and ListBetAvailable declare the same two lists but are separate types, so a value of
/// one cannot be assigned to the other.
/// </summary>
[Serializable]
public class ListBet
{
    public List<int> gold;
    public List<int> koin;
}

[Serializable]
public class ListBetAvailable
{
    public List<int> gold;
    public List<int> koin;
}
