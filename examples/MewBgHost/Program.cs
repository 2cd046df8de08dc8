using System.Threading;
using IXVEVO.Omen.Background.MewBg;

namespace MewBgHost
{
    /// <summary>
    /// The start: does the OMEN background host's part and no more. It creates the plug-in's Entry,
    /// calls Initial() and keeps the process alive until it is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            new Entry().Initial();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
