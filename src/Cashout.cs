/*
 * Serializable shapes for cash-out data. RootCardProvider, RootCashout and RootCashoutHistory each
 * wrap a list under one field. CashoutData carries gold values, a status and the issued CardInfo
 * list of serial, pin and expire strings. Each CashoutHistory record keeps request and process
 * dates.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RootCardProvider {
    public List<CardProvider> data;
}

[Serializable]
public class CardProvider {
    public string name;
    public string image;
    public string provider;
}

[Serializable]
public class RootCashout {
    public List<CashoutProduct> data;
}

[Serializable]
public class CashoutData {
    public int gold;
    public int goldChange;
    public int status;
    public List<CardInfo> card;
}

[Serializable]
public class CardInfo {
    public string serial;
    public string pin;
    public string expire;
}

[Serializable]
public class CashoutHistory {
    public int userId;
    public string requestDate;
    public string processDate;
    public string code;
    public string item;
    public int gold;
    public int status;
}

[Serializable]
public class RootCashoutHistory {
    public List<CashoutHistory> data;
}
