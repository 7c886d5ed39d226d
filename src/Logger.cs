/*
 * Static logging entry points that take the calling type, a priority and a message; blackList
 * holds types.
 */
using System;
using System.Collections.Generic;

namespace sopcs
{
    public static class Logger
    {
        private static List<Type> blackList = new List<Type>();

        public static void WriteLine(Type origin, Priority  priority, String message)
        {
        }

        public static void AddToBlackList(Type origin)
        {
        }
    }
}
