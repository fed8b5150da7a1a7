/*
 * Builds HTTP endpoint addresses by appending paths to WarpConfig.httpRequest, and holds token
 * strings named for the forgot-password and register requests.
 */
using UnityEngine;
using UnityEngine.UI;
using MsgPack;


public class HttpURL
{
    /// <summary>
    /// Static initializers read WarpConfig.httpRequest once, when HttpURL is first used, so later
    /// changes to that field do not alter these URLs.
    /// </summary>
    public static string API_INITIALIZE = WarpConfig.httpRequest + "initialize";
    public static string FORGOT_PASSWORD = WarpConfig.httpRequest + "auth/forgot_password";
    public static string REGISTER = WarpConfig.httpRequest + "auth/register";
    public static string VERSION_CONFIGURE = WarpConfig.httpRequest + "version_cfg";
    public static string INIT_TRANSACTION = WarpConfig.httpRequest + "payment/initialize";
    public static string COMPLETE_TRANSACTION = WarpConfig.httpRequest + "payment/complete";
    public static string PROVIDER_BY_PACKAGE = WarpConfig.httpRequest + "cfg_by_key";
    public static string DEALER_CONFIG = WarpConfig.httpRequest + "dealer_cfg";
    public static string GET_CAPCHA = WarpConfig.httpRequest + "kaptcha";
}

public class HttpRequestTypes
{
    public static string FORGOT_PASSWORD_TOKEN = "YOUR_FORGOT_PASSWORD_TOKEN";
    public static string REGISTER_TOKEN = "YOUR_REGISTER_TOKEN"; 
}
