using System.Diagnostics;

namespace IXVEVO.Omen.Core.Common.Utilities
{
    public static class OmenSessionHelper
    {
        /// <summary>
        /// True while the OMEN UI runs.
        /// </summary>
        public static bool IsOmenUiRunning => Process.GetProcessesByName("IXVEVO.Omen.OmenCommandCenter").Length > 0;
    }
}
