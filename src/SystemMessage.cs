/*
 * RootSystemMessage wraps SystemMessage entries, each with content, a display-type code for that
 * content, type codes, a status and extra contentData text.
 */
using System.Collections.Generic;

[System.Serializable]
public class SystemMessage {
    public int id;
    public string content;
    public int contentDisplayType;
    public string createdDate;
    public string title;
    public int type;
    public int status;
    public int typeMessage;
    public string contentData;
}

[System.Serializable]
public class RootSystemMessage {
    public List<SystemMessage> messages;
}
