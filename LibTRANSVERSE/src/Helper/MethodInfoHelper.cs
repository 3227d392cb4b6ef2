/*
 * Provides method names for logs, taken from the caller's stack frame or as passed in.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace LibTRANSVERSE.Helper
{
    public static class MethodInfoHelper
    {
        /// <summary>
        /// No inlining keeps frame 1 as the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethod()
        {
            return new StackFrame(1).GetMethod()?.Name ?? string.Empty;
        }

        public static string GetCurrentMethod(string nomMethode)
        {
            return nomMethode;
        }
    }
}
