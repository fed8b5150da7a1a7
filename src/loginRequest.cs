/*
 * Login request: username and password, Facebook id and token, loginType, and client, platform,
 * device and referral fields.
 */
using System;

[Serializable]
public class loginRequest
{
    public string username;
    public string password;
    public string fbId;
    public string fbToken;
    public int loginType;
    public string client_version;
    public string platform;
    public string os_version;
    public string model;
    public string device_uuid;
    public string provider_code;
    public string refcode;
    public string apiKey;
}
