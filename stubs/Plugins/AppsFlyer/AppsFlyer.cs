// Stand-in for the AppsFlyer analytics SDK: records each call as "name value" in Events; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static readonly List<string> Events = new List<string>();
    static AppsFlyer() { Host.OnReset += () => Events.Clear(); }

    public static void setAppsFlyerKey(string key) { Events.Add("setAppsFlyerKey " + key); }
    public static void setAppID(string appID) { Events.Add("setAppID " + appID); }
    public static void init(string key) { Events.Add("init " + key); }
    public static void trackLogin(string method) { Events.Add("trackLogin " + method); }
    public static void trackRegister(string method) { Events.Add("trackRegister " + method); }
    public static void trackRevenue(string amount) { Events.Add("trackRevenue " + amount); }
}
