// Stand-in for the OneSignal push service: keeps the app id and the notification handler; no notification ever arrives.
using UnityEngine;

public class OneSignal
{
    public enum OSInFocusDisplayOption { Notification }
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType;
    static UnityBuilder builder;

    static OneSignal() { Host.OnReset += () => builder = null; }

    public static UnityBuilder StartInit(string appID) { return new UnityBuilder { appID = appID }; }

    public class UnityBuilder
    {
        public string appID;
        public NotificationOpened notificationOpenedDelegate;
        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) { notificationOpenedDelegate = inNotificationOpenedDelegate; return this; }
        public void EndInit() { builder = this; }
    }
}

public class OSNotificationOpenedResult { }
