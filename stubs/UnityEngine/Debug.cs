// Stand-in for the Unity engine: Debug logging (stdout; errors to stderr and Host.Errors).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
            lock (Host.Errors) Host.Errors.Add(message?.ToString() ?? "Null");
        }
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
            lock (Host.Errors) Host.Errors.Add(exception.ToString());
        }
    }
}
