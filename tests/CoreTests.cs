using System;
using System.Threading.Tasks;
using System.Windows.Media;
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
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
            var animation = new AccessoryMonitorLightingInfo { Mode = LightingMode.Animation, Data = new AnimationInfo { Speed = 3 } };
            MonitorStorageHelper.SetProfileValue("Lighting", "Info", animation, "MewTest");
            MonitorStorageHelper.SetValueByProfileId("Lighting", "Info", new AccessoryMonitorLightingInfo { Data = new ColorDataInfo { ColorInfo = Green } }, "MewTest", "Named");

            Assert.True(MonitorStorageHelper.CheckKeyExist("Lighting", "Info", "MewTest"));
            Assert.Equal(3u, Assert.IsType<AnimationInfo>(MonitorStorageHelper.GetProfileValue<AccessoryMonitorLightingInfo>("Lighting", "Info", "MewTest").Data).Speed);
            Assert.Equal(Green, Assert.IsType<ColorDataInfo>(Stored<AccessoryMonitorLightingInfo>("MewTest", "Lighting", "Info", "Named").Data).GetColor());
            Assert.False(MonitorStorageHelper.CheckKeyExistByProfileId("Other", "Lighting", "Info", "MewTest"));
            Assert.Equal(BrightnessLevel.HIGH, MonitorStorageHelper.GetProfileValueByProfileId<BrightnessLevel>("Other", "Lighting", "Level", "MewTest", BrightnessLevel.HIGH));
        }

        [Fact]
        public async Task EachGetReadsBackWhatItsSetWrote()
        {
            var handle = Handle("SN0002");
            var colors = AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew);
            var codes = AccessoryMonitorDefaultConfigHelper.GetPictureCode(DisplayProductEnum.Mew);
            var custom = Color.FromArgb(0xFF, 0x12, 0x34, 0x56);
            var lighting = new AccessoryMonitorLightingInfo { Data = new ColorDataInfo { ColorInfo = Green, CustomColor = custom, IsCustomColor = true } };
            await MonitorVCPConfiguration.SetPictureData(codes, PictureModes.Movie, HPEnhanceLevel.Three, handle, 0);
            await MonitorVCPConfiguration.SetMonitorLightingInfo(lighting, LightingZone.Bottom, DisplayProductEnum.Mew, handle, 0);

            Assert.Equal((PictureModes.Movie, HPEnhanceLevel.Three), (MonitorVCPConfiguration.GetDefaultPicture(DisplayProductEnum.Mew, codes, handle), MonitorVCPConfiguration.GetHPEnhanceLevelData(handle)));
            Assert.Equal(LightingMode.Static, MonitorVCPConfiguration.GetLightingMode(LightingZone.Ambient2, handle).Item1);
            Assert.Equal(Tuple.Create(true, (Color?)Green, (Color?)custom), MonitorVCPConfiguration.GetLedStaticColor(LightingZone.Ambient2, colors, handle));
            OnMonitor("SN0002", (0xE1, 0x0B00 + (uint)colors.Count));
            Assert.Equal(Tuple.Create((Color?)null, true), MonitorVCPConfiguration.GetCrosshairColor(colors, handle));
        }
    }
}
