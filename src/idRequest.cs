using System;

[Serializable]
public class idRequest
{
}
