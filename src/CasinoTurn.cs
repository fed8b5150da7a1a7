/*
 * CasinoTurnData bundles one turn's bet and pot totals, users, room, the current and past CasinoVi
 * entries, and a list of Slot pot, bet and count entries. It also carries a lucky flag with its
 * CasinoLuckySlot pot and rate. CasinoVi keeps both face and faces lists, plus smallPots next to
 * single pot totals.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CasinoTurnData {
    public int userId;
    public int bet;
    public int pot;
    public int smallPot;
    public int mainPot;
    public List<CasinoVi> history;
    public UserData user;
    public List<UserData> users;
    public RoomInfo room;
    public CasinoVi vi;
    public int chip;
    public int type;

    public List<Slot> pots;
    public bool lucky;
    public CasinoLuckySlot luckySlot;

    public UserData targetOwner;
    public long targetBuyIn;
}

[Serializable]
public class CasinoVi {
    public List<int> face;
    public List<int> faces;
    public int mainPot;
    public int smallPot;
    public List<int> smallPots;
    public int point;
}

[Serializable]
public class CasinoLuckySlot {
    public int pot;
    public int rate;
}

[Serializable]
public class Slot {
    public int pot;
    public int bet;
    public int count;
}
