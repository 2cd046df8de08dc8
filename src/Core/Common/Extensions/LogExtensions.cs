/*
 * Writes a console line with time to the millisecond, level and the sender's runtime type name, so
 * sender must not be null.
 */
using System;

namespace IXVEVO.Omen.Core.Common.Extensions
{
    public static class LogExtensions
    {
        public static void LogInfo(this object sender, string message) => Log(sender, "INFO", message);

        public static void LogError(this object sender, string message) => Log(sender, "ERROR", message);

        private static void Log(object sender, string level, string message)
        {
            Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {sender.GetType().Name}: {message}");
        }
    }
}
