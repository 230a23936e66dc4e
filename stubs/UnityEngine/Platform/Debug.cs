// Stand-in for UnityEngine's Debug: Log prints the message on its own line to standard output, errors prefixed; draw calls draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
