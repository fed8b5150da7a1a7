/*
 * SLOT_ResultData wraps one spin: a Result with faces, pay lines, win and bet chips, free spins
 * and jackpot fields, plus chips, spin id, room and a SlotHistory list. Slots.faces is a list of
 * int arrays, and each PayLine lists the matched values for one line number.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SLOT_ResultData {
    public Result result;
    public int chips;
    public int spinID;
    public int jackpot;
    public int type;
    public int roomId;
    public List<SlotHistory> slotHistory;
}

[Serializable]
public class Slots {
    public List<int[]> faces;
}

[Serializable]
public class PayLine {
    public int line;
    public List<int> matched;
}

[Serializable]
public class Result {
    public Slots slots;
    public int jackpotNum;
    public int freeSpins;
    public int winChips;
    public List<PayLine> payLines;
    public int betChips;
    public int bonusGame;
    public bool isWinJackpot;
}


[Serializable]
public class SlotHistory {
    public int id;
    public string displayName;
    public string time;
    public int bet;
    public int win;
    public string desc;
    public int add;
    public int sub;
    public int total;
    public int code;
    public int gold;
    public int koin;
}
