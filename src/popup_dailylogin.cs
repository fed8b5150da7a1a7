/*
 * Daily-login calendar. OnShow fills the month title, one row per configured day and the
 * consecutive-login bonuses from data already held in Global, then requests today's state. The
 * reply adds a summary line and tags today's row, which it finds by the day_N name given to each
 * row when it was built.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily-login calendar: the month's days and bonuses (Global.days_login) and the consecutive-login bonuses
/// (Global.consecutive_days_login) from the promotion config; today's day and streak from CURRENT_DAILY_LOGIN.
/// </summary>
public class popup_dailylogin : MonoBehaviour
{
    public Button btnCloseDaily;
    public Text monthTitle, consecutiveBonus, todayState;
    public Transform dayContent;
    /// <summary>Template (inactive) of one day of the calendar.</summary>
    public Text dayCell;

    /// <summary>
    /// Guards against adding the close listener again on later opens.
    /// </summary>
    bool wired;

    public void OnShow()
    {
        gameObject.SetActive(true);
        if (!wired)
        {
            wired = true;
            btnCloseDaily.onClick.AddListener(() => gameObject.SetActive(false));
        }
        // Reads the config already loaded in Global, so no request is needed to build the
        // calendar.
        DaysLogin month = Global._G.days_login;
        monthTitle.text = "Điểm danh tháng " + month.month + "/" + month.year;
        foreach (Transform child in dayContent) Destroy(child.gameObject);
        foreach (Day day in month.days)
        {
            Text cell = Instantiate(dayCell);
            // The day_N name lets onGetCurrentDailyLoginDone find today's row with Transform.Find.
            cell.name = "day_" + day.day;
            cell.text = DayText(day);
            cell.transform.SetParent(dayContent, false);
            cell.gameObject.SetActive(true);
        }
        ConsecutiveDaysLogin c = Global._G.consecutive_days_login;
        consecutiveBonus.text = "Đăng nhập liên tiếp 2 ngày: " + Bonus(c.login2Day) + "\n5 ngày: " + Bonus(c.login5Day)
            + "\n10 ngày: " + Bonus(c.login10Day) + "\n20 ngày: " + Bonus(c.login20Day) + "\nCả tháng: " + Bonus(c.loginAllDay);
        // Cleared so the summary from a previous open does not show until the new reply arrives.
        todayState.text = string.Empty;
        TemplateWarpClient._wc.onGetCurrentDailyLoginDone = onGetCurrentDailyLoginDone;
        TemplateWarpRequestBuilder.getCurrentDailyLogin();
    }

    static string DayText(Day day)
    {
        // Type "koin" selects chipName and any other type selects goldName; day 3 with amount 1000
        // and type "koin" gives "Ngày 3: +" followed by FormatNumber(1000), chipName and, if
        // special, the special tag.
        return "Ngày " + day.day + ": +" + Ultility.FormatNumber(day.amount) + " " + (day.type == "koin" ? Global._G.chipName : Global._G.goldName) + (day.special ? " (đặc biệt)" : string.Empty);
    }

    static string Bonus(LoginValue v)
    {
        // Every bonus lists both currencies, even when one of the amounts is zero.
        return Ultility.FormatNumber(v.gold) + " " + Global._G.goldName + " + " + Ultility.FormatNumber(v.koin) + " " + Global._G.chipName;
    }

    /// <summary>data: {day: today's day of the month, consecutive: days logged in a row up to today}.</summary>
    void onGetCurrentDailyLoginDone(int resultCode, JSONObject data)
    {
        // On a failed reply the summary stays empty and no row is tagged.
        if (resultCode != 0) return;
        int today = (int)data["day"].n;
        // When the config has no entry for today, Find returns null and the text falls back to the
        // bare day number.
        Day day = Global._G.days_login.days.Find(d => d.day == today);
        todayState.text = (day != null ? "Hôm nay - " + DayText(day) : "Hôm nay: ngày " + today) + "\nĐã đăng nhập liên tiếp " + (int)data["consecutive"].n + " ngày";
        Transform cell = dayContent.Find("day_" + today);
        // Appends to the row's existing text; when no row has that name, nothing is tagged.
        if (cell != null) cell.GetComponent<Text>().text += " (hôm nay)";
    }
}
