using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.Omen.Background.MewBg;
using IXVEVO.Omen.Core.Common;
using IXVEVO.Omen.Core.Common.PipeUtility;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using IXVEVO.Omen.Core.UI.Common.Enums;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using Microsoft.Win32;
using Xunit;
using static MewBg.Tests.MewFixture;

namespace MewBg.Tests
{
    /// <summary>
    /// The plug-in's jobs, through Entry as the host starts it; what reached the stand-in monitors is read back over DDC/CI.
    /// </summary>
    [Collection("Mew")]
    public class EntryTests
    {
        private const string MonitorKey = @"Software\IXVEVO\Omen\Monitor\";
        private const string LightStudioKey = @"HKEY_CURRENT_USER\Software\IXVEVO\OMEN Light Studio";
        private readonly MewFixture _mew;

        public EntryTests(MewFixture mew)
        {
            _mew = mew;
        }

        [Fact]
        public void StartStoresAndAppliesTheDefaultProfileToEveryMewAlone()
        {
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(MonitorKey + @"MewSN0002\Default"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(MonitorKey + "MewX1"));
            Assert.Equal("#FFFF0000", Registry.GetValue(@"HKEY_CURRENT_USER\" + MonitorKey + "MewSN0002", "LastStaticColorBottom", null));
            Assert.Equal(new uint?[] { 10, 10, 0, 0, 1, 0, 0x0B00, 80, 50, 0 }, _mew.AtStart["SN0002"]);
            Assert.All(_mew.AtStart["X1"], Assert.Null);
        }

        [Fact]
        public void ProfileChangeAppliesThatProfileAndItsDefaults()
        {
            var codes = new byte[] { 0x10, 0x12, 0xE2, 0xDC, 0xE0, 0xFD };
            void Gaming(string subKey, string key, object value) => MonitorStorageHelper.SetValueByProfileId(subKey, key, value, "MewSN0002", "Gaming");
            Gaming("Settings", "DisplayInfo", new SettingDataInfo { DisplayBrightness = 40, DisplayContrast = 60 });
            Gaming("Overlay", "DisplayInfo", new OverlayDataInfo { CrosshairOverlayStatus = OnOffSwitch.On, CrosshairStyleTable = new CrosshairStyleTable() });
            Gaming("Picture", "PictureMode", PictureModes.FPS);
            Gaming("Picture", "EnhanceLevel", HPEnhanceLevel.Three);
            _mew.ChangeProfile("Gaming");
            Assert.Equal(new uint?[] { 40, 60, 1, 5, 2, 10 }, codes.Select(code => Vcp("SN0002", code)));
            Assert.Equal(new uint?[] { 80, 50, 0, 0, 1, 10 }, codes.Select(code => Vcp("SN0001", code)));
            _mew.ChangeProfile("Default");
        }

        [Fact]
        public void WhileTheUiRunsItsPipesAreBlockedAroundTheApply()
        {
            _mew.ClearUiPipes();
            var ui = RunOmenUi();
            _mew.ChangeProfile("Default");
            Assert.True(Eventually(() => _mew.UiPipes.Values.All(messages => messages.Count == 2)));
            Assert.All(_mew.UiPipes.Values, messages => Assert.Equal(new object[] { "True", "False" }, messages));
            ui.Kill();
            ui.WaitForExit();
            _mew.ChangeProfile("Default");
            Thread.Sleep(1000);
            Assert.All(_mew.UiPipes.Values, messages => Assert.Equal(2, messages.Count));
        }

        [Fact]
        public void ADeviceChangeStopsTheDynamicCrosshairAndSetsUpThePluggedInMew()
        {
            var handled = false;
            Screen("white");
            MewOverlayControlHelper.MewSetDynamicCrosshair(true, Handle("SN0002"));
            Assert.True(Eventually(() => Vcp("SN0002", 0xE1) == 0x0B01));
            Environment.SetEnvironmentVariable("MEW_MONITORS", Monitors + ",OMEN Mew:SN0003");
            try
            {
                OmenHwndSourceHook.Instance.WndProc(IntPtr.Zero, 0x0219, (IntPtr)0x8000, IntPtr.Zero, ref handled);
                Assert.Null(Registry.CurrentUser.OpenSubKey(MonitorKey + "MewSN0003"));
                OmenHwndSourceHook.Instance.WndProc(IntPtr.Zero, 0x0219, (IntPtr)0x0007, IntPtr.Zero, ref handled);
                Assert.NotNull(Registry.CurrentUser.OpenSubKey(MonitorKey + @"MewSN0003\Default"));
                Screen("black");
                Thread.Sleep(700);
                Assert.Equal((0x0B01u, (uint?)null), (Vcp("SN0002", 0xE1), Vcp("SN0003", 0x10)));
                Assert.True(Eventually(() => Vcp("SN0003", 0x10) == 80));
                _mew.WaitProfileApplied();
                Assert.Equal(0x0B00u, Vcp("SN0002", 0xE1));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MEW_MONITORS", Monitors);
            }
        }

        [Fact]
        public async Task WhileLightStudioDrivesTheMewNoLightingIsWrittenUntilItHandsItBack()
        {
            var lightStudio = new PipeClientV2("IXVEVO.Omen.LightStudio.Mew");
            OnMonitor("SN0002", (0xFD, 7), (0x10, 7));
            Registry.SetValue(LightStudioKey, "Items", new[] { "Keyboard", "Mew" }, RegistryValueKind.MultiString);
            Process ui = null;
            try
            {
                _mew.ChangeProfile("Default");
                Assert.Equal((7u, 80u), (Vcp("SN0002", 0xFD), Vcp("SN0002", 0x10)));
                ui = RunOmenUi();
                _mew.ClearUiPipes();
                await lightStudio.SendMsgAsync(new PerseusRevMsg());
                Thread.Sleep(500);
                Assert.Equal(7u, Vcp("SN0002", 0xFD));

                Registry.SetValue(LightStudioKey, "Items", new[] { "Keyboard" }, RegistryValueKind.MultiString);
                await lightStudio.SendMsgAsync(new PerseusRevMsg());
                Assert.True(Eventually(() => Vcp("SN0002", 0xFD) == 10 && _mew.UiPipes["MewLighting"].Count == 2));
                Assert.Equal(new object[] { "True", "False" }, _mew.UiPipes["MewLighting"]);
                Assert.Empty(_mew.UiPipes["MewSettings"]);
            }
            finally
            {
                ui?.Kill();
                ui?.WaitForExit();
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\IXVEVO\OMEN Light Studio");
            }
        }
    }
}
