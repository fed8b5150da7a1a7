using System;

[Serializable]
public class cashoutRequest
{
}
