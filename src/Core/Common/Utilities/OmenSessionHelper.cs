/*
 * True while at least one process with that name exists.
 */
using System.Diagnostics;

namespace IXVEVO.Omen.Core.Common.Utilities
{
    public static class OmenSessionHelper
    {
        public static bool IsOmenUiRunning => Process.GetProcessesByName("IXVEVO.Omen.OmenCommandCenter").Length > 0;
    }
}
