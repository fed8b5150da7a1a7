/*
 * TurnData is a broad turn payload: cards, played cards, users, turn and result ids, flags, pots
 * and chip figures. CardEndMatchData carries a match's end reason, specialty and users. Of the
 * three types here, only LIENGPot is marked Serializable.
 */
using System.Collections.Generic;

public class TurnData {
    public List<CardData> cards;
    public List<CardData> playedCards;
    public List<UserData> users;
    public UserData user;
    public int remainCardCount;
    public int userId;
    public int loserId;
    public int winnerId;
    public bool newTurn;
    public bool keyTurn;
    public int type;
    public Properties properties;
    public int reason;
    public List<LIENGPot> pots;
    public int specialty;
    public int total_chips;
    public int call_chips;
    public int bet;
    public int maxBet;
}

public class CardEndMatchData {
    public int reason;
    public int specialty;
    public List<UserData> users;
}

[System.Serializable]
public class LIENGPot {
    public int order;
    public int takenUserId;
    public int totalKoins;
}
