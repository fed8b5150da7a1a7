using System;

[Serializable]
public class sendMessageRequest
{
}
