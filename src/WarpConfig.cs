/*
 * Static connection settings: game server host and port, the HTTP API base address, lookup and
 * geo-lookup addresses, and keep-alive and recovery timing values.
 */
using UnityEngine;

public class WarpConfig
{
    static private WarpConfig _warpConfig;

    //TCP adress
    static string local_server = "localhost";
    static string httpRequestServer = "https://valdefen.example/api/";
    
    static string prod_server = "valdefen.example";
    static int prod_port = 8888;

    /// <summary>
    /// Copied from the prod values when the class initializes; changing prod_server or prod_port
    /// afterwards does not update these.
    /// </summary>
    static public string warp_host = prod_server;
    static public string warp_client = "http://valdefen.example:8289";
    static public int warp_port = prod_port;

    //LookUp adress
    static public string lookup_host = "valdefen.example";
    static public int lookup_port = prod_port;
    //Geo lookup adress (country of the client)
    static public string geo_url = "http://ipinfo.io/geo";
    
    static public string WarpClient=null;
    /// <summary>
    /// Also a copy taken at initialization, and the base that HttpURL appends its paths to.
    /// </summary>
    static public string httpRequest = httpRequestServer;

    static public int session_id = 0;
    static public int keepAliveInterval = 6;
    static public bool trace = false;
    static public int pendingKeepAliveIntervalsLimit = 2;
    static public int recoveryInterval = 15;
}
