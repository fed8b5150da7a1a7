/*
 * Serializable chat entry carrying the sender's id and name together with the message.
 */
using System;

[Serializable]
public class RootChatData
{
    public int userId;
    public string message;
    public string userName;
}
