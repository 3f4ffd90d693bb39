// Stand-in for UnityEngine.Debug: one line per message to standard output; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prints to stdout, newlines as " | "; Unity keeps them.
    /// </summary>
    public static class Debug
    {
        static void Write(string prefix, object message) =>
            Console.Out.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r\n", "\n").Replace("\n", " | "));
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}
