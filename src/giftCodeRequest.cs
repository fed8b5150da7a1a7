/*
 * Request body that carries the trimmed gift code popup_giftcode sends.
 */
using System;

[Serializable]
public class giftCodeRequest
{
    public string code;
}
