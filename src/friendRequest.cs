using System;

[Serializable]
public class friendRequest
{
}
