using System;
using System.Diagnostics;

namespace SysControl.Utils
{
    public static class DebugExtensions
    {
        /// <summary>
        /// Debug.WriteLine calls are dropped in builds without DEBUG, so those builds record
        /// nothing.
        /// </summary>
        public static void DebugPrintScreen(this Exception exception)
        {
            Debug.WriteLine(exception.ToString());
        }
    }
}
