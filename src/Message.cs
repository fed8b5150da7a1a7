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
