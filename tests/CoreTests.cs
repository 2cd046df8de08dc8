using System.Threading.Tasks;
using System.Windows.Media;
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Core.UI.Common.Enums;
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using Xunit;
using static MewBg.Tests.MewFixture;

namespace MewBg.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: the profile storage, and the monitor's values written and read back.
    /// </summary>
    [Collection("Mew")]
    public class CoreTests
    {
        private static readonly Color Green = Color.FromArgb(0xFF, 0, 0xFF, 0);

        [Fact]
        public void StorageKeepsValuesPerProfileAndTheTypeOfObjectData()
        {
            var lighting = new AccessoryMonitorLightingInfo { Mode = LightingMode.Animation, Data = new AnimationInfo { Effect = AnimationEffect.RandomColor, Speed = 3 } };
            MonitorStorageHelper.SetProfileValue("Lighting", "LightingInfoTest", lighting, "MewTest");
            MonitorStorageHelper.SetValueByProfileId("Lighting", "LightingInfoTest", new AccessoryMonitorLightingInfo { Data = new ColorDataInfo { ColorInfo = Green } }, "MewTest", "Named");

            Assert.True(MonitorStorageHelper.CheckKeyExist("Lighting", "LightingInfoTest", "MewTest"));
            var current = MonitorStorageHelper.GetProfileValue<AccessoryMonitorLightingInfo>("Lighting", "LightingInfoTest", "MewTest");
            Assert.Equal(3u, Assert.IsType<AnimationInfo>(current.Data).Speed);
            var named = MonitorStorageHelper.GetProfileValueByProfileId<AccessoryMonitorLightingInfo>("Named", "Lighting", "LightingInfoTest", "MewTest", null);
            Assert.Equal(Green, Assert.IsType<ColorDataInfo>(named.Data).GetColor());

            Assert.False(MonitorStorageHelper.CheckKeyExistByProfileId("Other", "Lighting", "LightingInfoTest", "MewTest"));
            Assert.Equal(BrightnessLevel.HIGH, MonitorStorageHelper.GetProfileValueByProfileId<BrightnessLevel>("Other", "Lighting", "BrightnessAmbient", "MewTest", BrightnessLevel.HIGH));
            Assert.Null(MonitorStorageHelper.GetProfileValue<OverlayDataInfo>("Overlay", "DisplayInfo", "MewTest"));
        }

        [Fact]
        public async Task EachGetReadsBackWhatItsSetWrote()
        {
            var handle = Handle("SN0002");
            var colors = AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew);
            var codes = AccessoryMonitorDefaultConfigHelper.GetPictureCode(DisplayProductEnum.Mew);
            var custom = Color.FromArgb(0xFF, 0x12, 0x34, 0x56);
            var staticColor = new AccessoryMonitorLightingInfo { Data = new ColorDataInfo { ColorInfo = Green, CustomColor = custom, IsCustomColor = true } };
            var randomColor = new AccessoryMonitorLightingInfo { Mode = LightingMode.Animation, Data = new AnimationInfo { Effect = AnimationEffect.RandomColor, Speed = 2 } };

            await MonitorVCPConfiguration.SetPictureData(codes, PictureModes.Movie, HPEnhanceLevel.Three, handle, 0);
            await MonitorVCPConfiguration.SetMonitorLightingInfo(staticColor, LightingZone.Ambient, DisplayProductEnum.Mew, handle, 0);
            await MonitorVCPConfiguration.SetMonitorLightingInfo(randomColor, LightingZone.Bottom, DisplayProductEnum.Mew, handle, 0);
            await MonitorVCPConfiguration.SetLEDBrightnessLevel((uint)BrightnessLevel.level2, LightingZone.Bottom, handle, 0);
            await MonitorVCPConfiguration.LightingApplyAllZone(LightingZone.Ambient, true, handle, 0);
            await MonitorVCPConfiguration.SetCrosshairColor(colors, Green, handle, 0);
            await MonitorVCPConfiguration.SetCrosshairStyle(new CrosshairStyleTable { Shape = 2, Size = 5 }, handle, 0);
            await MonitorVCPConfiguration.SetShadowBoosting(OnOffSwitch.On, handle, 0);
            await MonitorVCPConfiguration.SetMPRT(MPRTLevel.Level2, handle, 0);

            Assert.Equal(PictureModes.Movie, MonitorVCPConfiguration.GetPictureData(codes, handle));
            Assert.Equal(HPEnhanceLevel.Three, MonitorVCPConfiguration.GetHPEnhanceLevelData(handle));
            Assert.Equal(new System.Tuple<LightingMode, AnimationEffect>(LightingMode.Static, AnimationEffect.Breathing), MonitorVCPConfiguration.GetLightingMode(LightingZone.Ambient1, handle));
            Assert.Equal(new System.Tuple<bool, Color?, Color?>(true, Green, custom), MonitorVCPConfiguration.GetLedStaticColor(LightingZone.Ambient1, colors, handle));
            Assert.Equal(new System.Tuple<LightingMode, AnimationEffect>(LightingMode.Animation, AnimationEffect.RandomColor), MonitorVCPConfiguration.GetLightingMode(LightingZone.Ambient2, handle));
            Assert.Equal(2u, MonitorVCPConfiguration.GetRandomColorSpeed(LightingZone.Ambient2, handle));
            Assert.Equal(5u, MonitorVCPConfiguration.GetLedBrightness(LightingZone.Ambient2, handle));
            Assert.True(MonitorVCPConfiguration.GetApplyAllZonesStatus(LightingZone.Ambient1, handle));
            Assert.Equal(new System.Tuple<Color?, bool>(Green, false), MonitorVCPConfiguration.GetCrosshairColor(colors, handle));
            Assert.Equal(5u, MonitorVCPConfiguration.GetCrosshairStyle(null, handle).Size);
            Assert.Equal(OnOffSwitch.On, MonitorVCPConfiguration.GetShadowVision(handle));
            Assert.Equal(MPRTLevel.Level2, MonitorVCPConfiguration.GetMPRT(handle));
            Assert.Null(MonitorVCPConfiguration.GetTimerType(handle));
        }
    }
}
