/*
 * MAUBINH_Chi lists the MAUBINH_User entries for one index, and each user carries two flags, a
 * taken count and cards.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class MAUBINH_Chi {
    public List<MAUBINH_User> users;
    public int index;
}

[System.Serializable]
public class MAUBINH_User {
    public int userId;
    public string username;
    public int numOfChiTaken;
    public bool binhlung;
    public bool maubinh;
    public List<CardData> cards;
}
