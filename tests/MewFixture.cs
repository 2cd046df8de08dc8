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
using IXVEVO.Omen.Features.Services.Profiles.Common.Profiles;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MewBg.Tests
{
    /// <summary>
    /// One plug-in for all tests, started as the host starts it, on two stand-in Mews, another monitor and an emptied registry.
    /// Before the start SN0001 has a stored profile and values changed on its OSD; SN0002 only its brightness.
    /// </summary>
    public class MewFixture
    {
        /// <summary>
        /// Each entry pairs a model with a serial. SN0001 and SN0002 are the Mews; X1 is the other
        /// monitor.
        /// </summary>
        public const string Monitors = "OMEN Mew:SN0001,OMEN Mew:SN0002,Other:X1";
        /// <summary>
        /// LED brightness of both zones, apply-all, picture mode, enhance level, crosshair status and colour, brightness, contrast, MPRT.
        /// </summary>
        public static readonly byte[] StartCodes = { 0xFD, 0xFE, 0xFF, 0xDC, 0xE0, 0xE2, 0xE1, 0x10, 0x12, 0xF0 };
        /// <summary>
        /// Created before the constructor body runs, so the reflection calls below have an instance
        /// to act on.
        /// </summary>
        public Entry Entry { get; } = new Entry();
        public Dictionary<string, uint?[]> AtStart { get; }
        public Dictionary<string, List<object>> UiPipes { get; } = new[] { "MewSettings", "MewOverlay", "MewPicture", "MewLighting" }.ToDictionary(name => name, name => new List<object>());

        public MewFixture()
        {
            // Removes profiles stored by earlier runs. Passing false means no exception when the
            // key is absent.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\IXVEVO", false);
            Environment.SetEnvironmentVariable("MEW_MONITORS", Monitors);
            // The servers start before Entry.Initial so messages sent during the start are
            // captured. Callbacks lock the list because ClearUiPipes takes the same lock.
            foreach (var pipe in UiPipes)
            {
                new PipeServerV2("IXVEVO.Omen.Background." + pipe.Key, msg => { lock (pipe.Value) pipe.Value.Add(((PerseusRevMsg)msg).SendParameter); }).StartServer();
            }
            // Only SN0001 gets stored default data, so it is the one with a profile before the
            // start.
            typeof(Entry).GetMethod("WriteDefaultDataToStorage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Entry, new object[] { Handle("SN0001") });
            // Brightness, contrast, crosshair on in colour 3, FPS counter on, timer Countdown, ambient zone breathing at speed 2,
            // bottom zone on custom colour #123456 (preset 4), ambient LED brightness 6.
            OnMonitor("SN0001", (0x10, 30), (0x12, 60), (0xE2, 1), (0xE1, 0x0B03), (0xE6, 1), (0xE9, 2), (0xF1, 1), (0xF9, 2),
                (0xF7, 0), (0xF3, 0), (0xF2, 0), (0xF8, 1), (0xF6, 0x123456), (0xF4, 4), (0xFD, 6));
            // These values must be on the monitors before Entry.Initial, because the start reads
            // them.
            OnMonitor("SN0002", (0x10, 30));
            Entry.Initial();
            // AtStart must be read only after the applied profile has been written back.
            WaitProfileApplied();
            // Each array follows the order of StartCodes.
            AtStart = new[] { "SN0001", "SN0002", "X1" }.ToDictionary(serial => serial, serial => StartCodes.Select(code => Vcp(serial, code)).ToArray());
        }

        public void ChangeProfile(string profileId)
        {
            ProfileManager.Instance.ChangeProfile(profileId);
            WaitProfileApplied();
        }

        /// <summary>
        /// Reads the current task on each call, so it also covers tasks started by later profile
        /// changes. A faulted task rethrows here as an AggregateException.
        /// </summary>
        public void WaitProfileApplied()
        {
            ((Task)typeof(Entry).GetField("_profileTask", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Entry)).Wait();
        }

        public void ClearUiPipes()
        {
            foreach (var messages in UiPipes.Values)
            {
                lock (messages) messages.Clear();
            }
        }

        /// <summary>
        /// Single throws unless exactly one monitor reports this serial.
        /// </summary>
        public static IntPtr Handle(string serial) => DdcCi.PhysicalMonitors().Single(m => DdcCi.GetCapabilities(m.Handle).Contains($"serial({serial})")).Handle;

        public static uint? Vcp(string serial, byte code) => DdcCi.GetVcp(Handle(serial), code);

        public static void OnMonitor(string serial, params (byte Code, uint Value)[] values)
        {
            foreach (var (code, value) in values)
            {
                DdcCi.SetVcp(Handle(serial), code, value);
            }
        }

        public static T Stored<T>(string rootId, string subKey, string key, string profileId = "Default") => MonitorStorageHelper.GetProfileValueByProfileId<T>(profileId, subKey, key, rootId, null);

        /// <summary>
        /// The check after the loop lets a condition that turns true at the 5 s limit still pass. A
        /// miss returns false rather than throwing.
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

        public static void Screen(string color) => Process.Start("xsetroot", "-solid " + color).WaitForExit();

        /// <summary>
        /// Puts a process named like the command centre on the system for 60 s. The caller must end
        /// it.
        /// </summary>
        public static Process RunOmenUi()
        {
            var path = Path.Combine(Path.GetTempPath(), "IXVEVO.Omen.OmenCommandCenter");
            File.Copy("/bin/sleep", path, true);
            return Process.Start(path, "60");
        }
    }

    /// <summary>
    /// With parallelization disabled, tests in this collection share one fixture and run one after
    /// another.
    /// </summary>
    [CollectionDefinition("Mew")]
    public class MewCollection : ICollectionFixture<MewFixture>
    {
    }
}
