// Stand-in for the analytics service (Fabric.Answers): prints each event.
using System;
using System.Collections.Generic;

namespace Fabric.Answers
{
    public static class Answers
    {
        /// <summary>
        /// customAttributes is ignored and only the event name is printed, while the real service
        /// records the attributes with the event.
        /// </summary>
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes)
        {
            Console.WriteLine("[Answers] " + eventName);
        }

        public static void LogLevelStart(string level, Dictionary<string, object> customAttributes)
        {
            Console.WriteLine("[Answers] level start " + level);
        }
    }
}
