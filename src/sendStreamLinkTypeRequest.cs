/*
 * Request body that holds a url string and a type string.
 */
using System;

[Serializable]
public class sendStreamLinkTypeRequest
{
    public string url;
    public string type;
}
