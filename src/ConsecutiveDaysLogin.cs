/*
 * PromotionConfig wraps a DailyLogin with a message and status. DailyLogin joins streak rewards
 * with a monthly calendar. The streak rewards are a koin and gold LoginValue for 2, 5, 10, 20 and
 * all days, and the calendar is a list of Day entries, each with a number, special flag, type and
 * amount.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class LoginValue {
    public int koin;
    public int gold;
}

[System.Serializable]
public class ConsecutiveDaysLogin {
    public LoginValue login2Day;
    public LoginValue login5Day;
    public LoginValue login10Day;
    public LoginValue login20Day;
    public LoginValue loginAllDay;
}


[System.Serializable]
public class Day {
    public int day;
    public bool special;
    public string type;
    public int amount;
}

[System.Serializable]
public class DaysLogin {
    public int year;
    public int month;
    public List<Day> days;
}

[System.Serializable]
public class DailyLogin {
    public ConsecutiveDaysLogin consecutive_days_login;
    public DaysLogin days_login;
}

[System.Serializable]
public class PromotionConfig {
    public DailyLogin data;
    public string message;
    public int status;
}
