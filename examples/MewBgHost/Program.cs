using System.Threading;
using IXVEVO.Omen.Background.MewBg;

namespace MewBgHost
{
    /// <summary>
    /// The start, as the OMEN background host: creates Entry, calls Initial() and runs until stopped.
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
