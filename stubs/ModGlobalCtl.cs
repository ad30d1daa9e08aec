// Stand-in for GalvorioMeetingCommLib, the maker's common library, which no registry serves.
// It holds only the members this library calls, and writes each message to the console.
using System;

namespace GalvorioMeetingCommLib
{
    public static class ModGlobalCtl
    {
        public enum DebugLevelType
        {
            Important
        }

        public static void Log(string message, DebugLevelType level)
        {
            Console.WriteLine("{0}: {1}", level, message);
        }
    }
}
