// Stand-in for the engine's console and inspector attributes: log lines go to Host.Logs and to
// standard error; the attributes mean nothing here.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString(), null);
        }

        public static void LogError(object message)
        {
            Write(message == null ? "Null" : message.ToString(), null);
        }

        /// Host.Logs gets "Type: message"; standard error gets the stack too.
        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }

        private static void Write(string line, string detail)
        {
            lock (Host.Logs)
            {
                Host.Logs.Add(line);
            }
            Console.Error.WriteLine(detail ?? line);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
