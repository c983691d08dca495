// Stand-in for UnityEngine's Debug (the engine is not rebuilt here): each call writes one line to
// standard output; warnings start with "Warning: ", errors with "Error: ", exceptions "Exception: ".
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        // The stack is cut where the engine stand-in called the script by reflection.
        public static void LogException(Exception exception)
        {
            string text = exception.ToString();
            int cut = text.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
            Console.Out.WriteLine("Exception: " + (cut > 0 ? text.Substring(0, cut).TrimEnd() : text));
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }
    }
}
