using System;

[Serializable]
public class giftCodeRequest
{
}
