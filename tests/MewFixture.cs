using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.Omen.Background.MewBg;
using IXVEVO.Omen.Core.Common.MonitorController;
using IXVEVO.Omen.Core.Common.PipeUtility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MewBg.Tests
{
    /// <summary>
    /// One plug-in for all tests, started as the host starts it, with two stand-in Mews and another monitor; the registry under a new HOME.
    /// </summary>
    public class MewFixture
    {
        public const string Monitors = "OMEN Mew:SN0001,OMEN Mew:SN0002,Other:X1";
        /// <summary>
        /// LED brightness of both zones, apply-all, picture mode, enhance level, crosshair status and colour, brightness, contrast, MPRT.
        /// </summary>
        public static readonly byte[] StartCodes = { 0xFD, 0xFE, 0xFF, 0xDC, 0xE0, 0xE2, 0xE1, 0x10, 0x12, 0xF0 };
        public Entry Entry { get; } = new Entry();
        /// <summary>
        /// What each monitor held for StartCodes once the start had applied the profile.
        /// </summary>
        public Dictionary<string, uint?[]> AtStart { get; }
        /// <summary>
        /// What the OMEN UI's pipes received, by pipe name.
        /// </summary>
        public Dictionary<string, List<object>> UiPipes { get; } = new[] { "MewSettings", "MewOverlay", "MewPicture", "MewLighting" }.ToDictionary(name => name, name => new List<object>());

        public MewFixture()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            Environment.SetEnvironmentVariable("MEW_MONITORS", Monitors);
            foreach (var pipe in UiPipes)
            {
                new PipeServerV2("IXVEVO.Omen.Background." + pipe.Key, msg => { lock (pipe.Value) pipe.Value.Add(((PerseusRevMsg)msg).SendParameter); }).StartServer();
            }
            Entry.Initial();
            WaitProfileApplied();
            AtStart = new[] { "SN0001", "SN0002", "X1" }.ToDictionary(serial => serial, serial => StartCodes.Select(code => Vcp(serial, code)).ToArray());
        }

        public void WaitProfileApplied()
        {
            ((Task)typeof(Entry).GetField("_profileTask", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Entry)).Wait();
        }

        public static IntPtr Handle(string serial)
        {
            return DdcCi.PhysicalMonitors().Single(m => DdcCi.GetCapabilities(m.Handle).Contains($"serial({serial})")).Handle;
        }

        public static uint? Vcp(string serial, byte code) => DdcCi.GetVcp(Handle(serial), code);

        /// <summary>
        /// Waits until the condition holds, for 5 s at the most.
        /// </summary>
        public static bool Eventually(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// Starts a process named as the OMEN UI; the caller kills it.
        /// </summary>
        public static Process RunOmenUi()
        {
            var path = Path.Combine(Path.GetTempPath(), "IXVEVO.Omen.OmenCommandCenter");
            File.Copy("/bin/sleep", path, true);
            return Process.Start(path, "60");
        }
    }

    [CollectionDefinition("Mew")]
    public class MewCollection : ICollectionFixture<MewFixture>
    {
    }
}
