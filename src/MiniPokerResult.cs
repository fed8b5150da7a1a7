/*
 * MiniHistory records one past round with bet, win, add, sub and total figures plus gold and koin,
 * and MiniVi holds two face values.
 */
using System;
using MsgPack.Serialization;

[Serializable]
public class MiniHistory {
    public int id;
    public string displayName;
    public string time;
    public int bet;
    public int userBet;
    public int win;
    public string desc;
    public int add;
    public int sub;
    public int total;
    public int code;
    public int gold;
    public int koin;
}

[Serializable]
public class MiniVi {
    public int largFace;
    public int smallFace;
}
