using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IXVEVO.Omen.Core.Common.MonitorController;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.UI.Common.Enums;
using IXVEVO.Omen.Features.Services.Profiles.Common.Profiles;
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
        private readonly MewFixture _mew;

        public EntryTests(MewFixture mew)
        {
            _mew = mew;
        }

        [Fact]
        public void StartStoresAndAppliesTheDefaultProfileToEveryMewAlone()
        {
            foreach (var serial in new[] { "SN0001", "SN0002" })
            {
                Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"Software\IXVEVO\Omen\Monitor\Mew" + serial + @"\Default"));
                Assert.Equal("#FFFF0000", Registry.GetValue(@"HKEY_CURRENT_USER\Software\IXVEVO\Omen\Monitor\Mew" + serial, "LastStaticColorBottom", null));
                Assert.Equal(new uint?[] { 10, 10, 0, 0, 1, 0, 0x0B00, 80, 50, 0 }, _mew.AtStart[serial]);
            }
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\IXVEVO\Omen\Monitor\MewX1"));
            Assert.All(_mew.AtStart["X1"], Assert.Null);
            using (var client = new System.IO.Pipes.NamedPipeClientStream("IXVEVO.Omen.Background.MewBg" + Process.GetCurrentProcess().SessionId))
            {
                client.Connect(1000);
            }
        }

        [Fact]
        public void ProfileChangeAppliesThatProfileAndItsDefaults()
        {
            var settings = new SettingDataInfo { DisplayBrightness = 40, DisplayContrast = 60 };
            var overlay = new OverlayDataInfo { CrosshairOverlayStatus = IXVEVO.Omen.Core.Model.DataStructure.Enums.OnOffSwitch.On, CrosshairStyleTable = new CrosshairStyleTable() };
            MonitorStorageHelper.SetValueByProfileId("Settings", "DisplayInfo", settings, "MewSN0001", "Gaming");
            MonitorStorageHelper.SetValueByProfileId("Overlay", "DisplayInfo", overlay, "MewSN0001", "Gaming");
            MonitorStorageHelper.SetValueByProfileId("Picture", "PictureMode", PictureModes.FPS, "MewSN0001", "Gaming");
            MonitorStorageHelper.SetValueByProfileId("Picture", "EnhanceLevel", HPEnhanceLevel.Three, "MewSN0001", "Gaming");
            try
            {
                ProfileManager.Instance.ChangeProfile("Gaming");
                _mew.WaitProfileApplied();
                Assert.Equal(new uint?[] { 40, 60, 1, 5, 2, 10 }, new byte[] { 0x10, 0x12, 0xE2, 0xDC, 0xE0, 0xFD }.Select(code => Vcp("SN0001", code)));
                Assert.Equal(new uint?[] { 80, 50, 0, 0 }, new byte[] { 0x10, 0x12, 0xE2, 0xDC }.Select(code => Vcp("SN0002", code)));
            }
            finally
            {
                ProfileManager.Instance.ChangeProfile("Default");
                _mew.WaitProfileApplied();
            }
            Assert.Equal(new uint?[] { 80, 50, 0, 0, 1 }, new byte[] { 0x10, 0x12, 0xE2, 0xDC, 0xE0 }.Select(code => Vcp("SN0001", code)));
        }

        [Fact]
        public void WhileTheUiRunsItsPipesAreBlockedAroundTheApply()
        {
            var received = _mew.UiPipes;
            foreach (var messages in received.Values)
            {
                lock (messages) messages.Clear();
            }
            var ui = RunOmenUi();
            try
            {
                ProfileManager.Instance.ChangeProfile("Default");
                _mew.WaitProfileApplied();
                Assert.True(Eventually(() => received.Values.All(messages => messages.Count == 2)));
                Assert.All(received.Values, messages => Assert.Equal(new object[] { "True", "False" }, messages));
            }
            finally
            {
                ui.Kill();
                ui.WaitForExit();
            }
            ProfileManager.Instance.ChangeProfile("Default");
            _mew.WaitProfileApplied();
            Assert.False(Eventually(() => received.Values.Any(messages => messages.Count > 2)));
        }

        [Fact]
        public void WithLightStudioDrivingTheMewAProfileChangeWritesNoLighting()
        {
            var handle = Handle("SN0001");
            DdcCi.SetVcp(handle, 0xFD, 7);
            DdcCi.SetVcp(handle, 0x10, 7);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\IXVEVO\OMEN Light Studio", "Items", new[] { "Keyboard", "Mew" }, RegistryValueKind.MultiString);
            try
            {
                ProfileManager.Instance.ChangeProfile("Default");
                _mew.WaitProfileApplied();
                Assert.Equal(7u, DdcCi.GetVcp(handle, 0xFD));
                Assert.Equal(80u, DdcCi.GetVcp(handle, 0x10));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\IXVEVO\OMEN Light Studio");
            }
        }
    }
}
