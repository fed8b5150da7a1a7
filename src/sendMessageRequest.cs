/*
 * Message body built by melderia_sendMess: receiver id, title and content text.
 */
using System;

[Serializable]
public class sendMessageRequest
{
    public int receiverId;
    public string title;
    public string content;
}
