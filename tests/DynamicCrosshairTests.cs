using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Media;
using IXVEVO.Omen.Background.MewBg;
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Common.PipeUtility;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using Xunit;
using static MewBg.Tests.MewFixture;

namespace MewBg.Tests
{
    /// <summary>
    /// The dynamic crosshair on the tests' X display (Xvfb); crosshair colour 0x0B00 is white, 0x0B01 black, 0x0B02 red.
    /// </summary>
    [Collection("Mew")]
    public class DynamicCrosshairTests
    {
        private readonly MewFixture _mew;

        public DynamicCrosshairTests(MewFixture mew)
        {
            _mew = mew;
        }

        /// <summary>
        /// Sends as the UI does, spaced: on Mono a connection made while the server turns to its next one is lost.
        /// </summary>
        private static void Send(object parameter)
        {
            new PipeClientV2("IXVEVO.Omen.Background.MewBg" + Process.GetCurrentProcess().SessionId).SendMsgAsync(new PerseusRevMsg { SendParameter = parameter }).Wait();
            Thread.Sleep(100);
        }

        [Fact]
        public void SwitchedOnFromTheUiTheCrosshairFollowsTheScreenUntilSwitchedOff()
        {
            _mew.ClearUiPipes();
            new PipeClientV2("IXVEVO.Omen.Background.MewPicture").SendMsgAsync(new PerseusRevMsg { SendParameter = new Version() }).Wait();
            Screen("white");
            Send(null);
            Send(new DynamicCrosshairData { DisplayName = @"\\.\DISPLAY2", Enable = true });
            Assert.True(Eventually(() => Vcp("SN0002", 0xE1) == 0x0B01));
            Screen("black");
            Assert.True(Eventually(() => Vcp("SN0002", 0xE1) == 0x0B00));

            Send(new DynamicCrosshairData { DisplayName = @"\\.\DISPLAY2", Enable = false });
            Screen("white");
            Thread.Sleep(1000);
            Assert.Equal(0x0B00u, Vcp("SN0002", 0xE1));
            Assert.Empty(_mew.UiPipes["MewPicture"]);
        }

        [Fact]
        public void StartedByTheProfileRestartedOnDisplayChangeAndEndedByAnOsdPick()
        {
            var overlay = AccessoryMonitorDefaultConfigHelper.OverlayDefaultConfiguration(DisplayProductEnum.Mew);
            overlay.CrosshairOverlayStatus = OnOffSwitch.On;
            overlay.DynamicCrosshairEnable = true;
            MonitorStorageHelper.SetValueByProfileId("Overlay", "DisplayInfo", overlay, "MewSN0001", "Dynamic");
            Screen("white");
            var ui = RunOmenUi();
            try
            {
                _mew.ChangeProfile("Dynamic");
                Assert.True(Eventually(() => Vcp("SN0001", 0xE1) == 0x0B01));

                MewOverlayControlHelper.StopAllDynamicCrosshair();
                OnMonitor("SN0001", (0xE1, 0x0B05));
                OnMonitor("SN0002", (0xE1, 0x0B05));
                typeof(Entry).GetMethod("DisplaySettingsChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_mew.Entry, new object[] { null, EventArgs.Empty });
                Assert.True(Eventually(() => Vcp("SN0001", 0xE1) == 0x0B01));
                Assert.Equal(0x0B05u, Vcp("SN0002", 0xE1));

                _mew.ClearUiPipes();
                OnMonitor("SN0001", (0xE1, 0x0B02));
                OverlayDataInfo Stored() => Stored<OverlayDataInfo>("MewSN0001", "Overlay", "DisplayInfo", "Dynamic");
                Assert.True(Eventually(() => !Stored().DynamicCrosshairEnable));
                Assert.Equal("#FFFF0000", Stored().CrosshairColor.ToString());
                Assert.True(Eventually(() => _mew.UiPipes["MewOverlay"].Contains("Refresh")));
                Screen("black");
                Thread.Sleep(1000);
                Assert.Equal(0x0B02u, Vcp("SN0001", 0xE1));
            }
            finally
            {
                ui.Kill();
                ui.WaitForExit();
                _mew.ChangeProfile("Default");
            }
        }

        [Fact]
        public void TheColourOfTheListFarthestFromTheScreenIsChosen()
        {
            var colors = AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew);
            Assert.Equal("#FF00FFFF", colors[DynamicCrosshairHelper.ContrastingColorIndex(colors, Color.FromArgb(0xFF, 0xC0, 0, 0))]);
        }
    }
}
