using IXVEVO.Omen.Background.MewBg;
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using Xunit;
using static MewBg.Tests.MewFixture;

namespace MewBg.Tests
{
    /// <summary>
    /// What the user changed on the monitor's own OSD, synced into the profile: at the start (see MewFixture), and MewOSDSyncHelper's rules on SN0002.
    /// </summary>
    [Collection("Mew")]
    public class OSDSyncTests
    {
        private readonly MewFixture _mew;
        private readonly MewOSDSyncHelper _sync = new MewOSDSyncHelper();

        public OSDSyncTests(MewFixture mew)
        {
            _mew = mew;
        }

        [Fact]
        public void OsdChangesBeforeTheStartAreSyncedIntoTheStoredProfileAndAppliedBack()
        {
            var settings = Stored<SettingDataInfo>("MewSN0001", "Settings", "DisplayInfo");
            var overlay = Stored<OverlayDataInfo>("MewSN0001", "Overlay", "DisplayInfo");
            var ambient = (AnimationInfo)Stored<AccessoryMonitorLightingInfo>("MewSN0001", "Lighting", "LightingInfoAmbient").Data;
            var bottom = (ColorDataInfo)Stored<AccessoryMonitorLightingInfo>("MewSN0001", "Lighting", "LightingInfoBottom").Data;
            Assert.Equal((30u, 60u), (settings.DisplayBrightness, settings.DisplayContrast));
            Assert.Equal((OnOffSwitch.On, "#FF00FF00", OnOffSwitch.On, OnOffSwitch.Off, TimerType.Countdown),
                (overlay.CrosshairOverlayStatus, overlay.CrosshairColor.ToString(), overlay.FpsCounterStatus, overlay.TimerStatus, overlay.TimerType));
            Assert.Equal((AnimationEffect.Breathing, 2u), (ambient.Effect, ambient.Speed));
            Assert.Equal((true, "#FF123456"), (bottom.IsCustomColor, bottom.GetColor().ToString()));
            Assert.Equal(BrightnessLevel.HIGH, Stored<BrightnessLevel>("MewSN0001", "Lighting", "BrightnessAmbient"));
            // The values follow the order of StartCodes. The ambient LED, set to 6 on the OSD, is
            // stored as HIGH and written back as 8. Crosshair code 0x0B03 is stored as #FF00FF00.
            Assert.Equal(new uint?[] { 8, 10, 0, 0, 1, 1, 0x0B03, 30, 60, 0 }, _mew.AtStart["SN0001"]);
            // SN0002 holds 80 in its store, not the 30 set on its OSD.
            Assert.Equal(80u, Stored<SettingDataInfo>("MewSN0002", "Settings", "DisplayInfo").DisplayBrightness);
        }

        [Fact]
        public void LedBrightnessColourAndSpeedRules()
        {
            // Writing to a separate "Rules" profile leaves the shared Default profile unchanged
            // for the other tests.
            var lighting = AccessoryMonitorDefaultConfigHelper.LightingDefaultConfiguration(DisplayProductEnum.Mew)[LightingMode.Static];
            MonitorStorageHelper.SetValueByProfileId("Lighting", "LightingInfoAmbient", lighting, "MewSN0002", "Rules");
            MonitorStorageHelper.SetValueByProfileId("Lighting", "LightingInfoBottom", lighting, "MewSN0002", "Rules");
            MonitorStorageHelper.SetValueByProfileId("Lighting", "BrightnessAmbient", BrightnessLevel.level4, "MewSN0002", "Rules");
            // Re-reads the monitor on every call, so each step sees the latest OSD values.
            T Synced<T>(string key)
            {
                _sync.SavePhysicalLightingData(Handle("SN0002"), "Rules");
                return Stored<T>("MewSN0002", "Lighting", key, "Rules");
            }

            // The LED brightness 0-10 in four levels.
            foreach (var (value, level) in new[] { (3u, BrightnessLevel.LOW), (4u, BrightnessLevel.MEDIUM), (6u, BrightnessLevel.HIGH), (9u, BrightnessLevel.VERYHIGH) })
            {
                // Each pair maps a raw 0-10 value on the bottom LED to its stored level.
                OnMonitor("SN0002", (0xFE, value));
                Assert.Equal(level, Synced<BrightnessLevel>("BrightnessBottom"));
            }

            // A preset colour, then the custom colour; the speed of the effect that runs.
            OnMonitor("SN0002", (0xF2, 0), (0xF4, 5), (0xF6, 0x123456), (0xF3, 0), (0xF7, 0), (0xF9, 1), (0xFB, 3));
            foreach (var (custom, color, effect, speed) in new[] { (false, "#FFFFFF00", AnimationEffect.RandomColor, 3u), (true, "#FF123456", AnimationEffect.Breathing, 1u) })
            {
                // The effect code on the monitor is the enum value plus one. The expected speed
                // comes from that effect's own code: 3 from 0xFB for RandomColor, 1 from 0xF9 for
                // Breathing.
                OnMonitor("SN0002", (0xF8, custom ? 1u : 0), (0xF1, (uint)effect + 1));
                var bottom = (ColorDataInfo)Synced<AccessoryMonitorLightingInfo>("LightingInfoBottom").Data;
                // The ambient zone is read without a second sync, because the save above writes
                // both zones.
                var ambient = (AnimationInfo)Stored<AccessoryMonitorLightingInfo>("MewSN0002", "Lighting", "LightingInfoAmbient", "Rules").Data;
                Assert.Equal((custom, color, effect, speed), (bottom.IsCustomColor, bottom.GetColor().ToString(), ambient.Effect, ambient.Speed));
            }
        }

        [Fact]
        public void TheTimerIsOffWhileTheFpsCounterIsOn()
        {
            MonitorStorageHelper.SetValueByProfileId("Overlay", "DisplayInfo", AccessoryMonitorDefaultConfigHelper.OverlayDefaultConfiguration(DisplayProductEnum.Mew), "MewSN0002", "Rules");
            // The cases depend on their order. With the FPS counter on, the timer is stored as off
            // even though 0xE9 is 2. With the timer at 0, the type stays Speedrun from the case
            // before.
            foreach (var (fps, timer, status, type) in new[] { (1u, 2u, OnOffSwitch.Off, TimerType.Countdown), (0u, 1u, OnOffSwitch.On, TimerType.Speedrun), (0u, 0u, OnOffSwitch.Off, TimerType.Speedrun) })
            {
                OnMonitor("SN0002", (0xE6, fps), (0xE9, timer));
                _sync.SavePhysicalOverlayData(Handle("SN0002"), "Rules");
                var overlay = Stored<OverlayDataInfo>("MewSN0002", "Overlay", "DisplayInfo", "Rules");
                Assert.Equal((status, type), (overlay.TimerStatus, overlay.TimerType));
            }
        }
    }
}
