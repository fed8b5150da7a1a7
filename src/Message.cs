/*
 * RootMessage can hold either a list of Message entries or a single message, plus a description.
 * Message stores sender id, name and avatar inline, while Sender is a separate full profile.
 * UserMessageCount keeps four separate counters.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class RootMessage {
    public List<Message> messages;
    public string desc;
    public Message message;
}

[System.Serializable]
public class Sender {
    public string avatar;
    public string email;
    public string fullname;
    public int gender;
    public int id;
    public string username;
}

[System.Serializable]
public class UserMessageCount {
    public int countMsg;
    public int countTask;
    public int countCons;
    public int countAchi;
}

[System.Serializable]
public class Message {
    public int id;
    public int type;
    public int status;
    public string title;
    public string content;
    public int value;
    public int senderId;
    public string senderName;
    public string senderAvatar;
    public string createdDate;
}
