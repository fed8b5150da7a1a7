/*
 * Holds an API key and secret as public static strings.
 */
using UnityEngine;

public class InitializeAPI
{
    public static string api_key = "YOUR_API_KEY";
    public static string api_secret = "YOUR_API_SECRET";
}
