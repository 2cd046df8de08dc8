/*
 * Builds the monitor's defaults: the preset colour list, the picture-mode codes, and the overlay,
 * settings and lighting values. The overlay takes list entry 0 and the lighting entry 2, so
 * reordering the list changes both. MonitorVCPConfiguration and DynamicCrosshairHelper send
 * colours to the monitor as indexes into this list, so its order is part of what the monitor
 * reads.
 */
using System.Collections.Generic;
using System.Windows.Media;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Core.UI.Common.Enums;
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;

namespace IXVEVO.Omen.Core.Common.Monitor
{
    /// <summary>
    /// The monitor's defaults: a new object on each call, as callers change them.
    /// </summary>
    public static class AccessoryMonitorDefaultConfigHelper
    {
        /// <summary>
        /// The preset colours of the monitor's OSD, in its order.
        /// </summary>
        public static List<string> CrosshairColorList(DisplayProductEnum product)
        {
            // Keep the order and the uppercase #AARRGGBB form: ColorIndex matches WPF
            // Color.ToString against these strings, and a colour that finds no entry is written as
            // index 0.
            return new List<string> { "#FFFFFFFF", "#FF000000", "#FFFF0000", "#FF00FF00", "#FF0000FF", "#FFFFFF00", "#FF00FFFF", "#FFFF00FF" };
        }

        /// <summary>
        /// Each picture mode's value of VCP 0xDC.
        /// </summary>
        public static Dictionary<PictureModes, uint> GetPictureCode(DisplayProductEnum product)
        {
            // GetPictureData reverses this map, so each mode needs its own code; with a duplicate
            // the read would return whichever pair comes first.
            return new Dictionary<PictureModes, uint>
            {
                { PictureModes.Native, 0x00 }, { PictureModes.FPS, 0x05 }, { PictureModes.RTS, 0x06 },
                { PictureModes.RPG, 0x07 }, { PictureModes.Movie, 0x03 }, { PictureModes.Night, 0x09 },
            };
        }

        public static OverlayDataInfo OverlayDefaultConfiguration(DisplayProductEnum product)
        {
            var color = (Color)ColorConverter.ConvertFromString(CrosshairColorList(product)[0]);
            return new OverlayDataInfo
            {
                CrosshairStyleTable = new CrosshairStyleTable(),
                CrosshairColor = color,
                FrameRateCounterColor = color,
                TimerColor = color,
                Position_X = 960,
                Position_Y = 540,
            };
        }

        public static SettingDataInfo SettingsDefaultConfiguration(DisplayProductEnum product)
        {
            return new SettingDataInfo { DisplayBrightness = 80, DisplayContrast = 50, ResponseTime = 1 };
        }

        public static Dictionary<LightingMode, AccessoryMonitorLightingInfo> LightingDefaultConfiguration(DisplayProductEnum product)
        {
            // Entry 2 becomes both the preset and the custom colour of static lighting, and
            // IsCustomColor stays false, so the preset one is shown.
            var color = (Color)ColorConverter.ConvertFromString(CrosshairColorList(product)[2]);
            return new Dictionary<LightingMode, AccessoryMonitorLightingInfo>
            {
                { LightingMode.Static, new AccessoryMonitorLightingInfo { Mode = LightingMode.Static, Data = new ColorDataInfo { ColorInfo = color, CustomColor = color } } },
                { LightingMode.Animation, new AccessoryMonitorLightingInfo { Mode = LightingMode.Animation, Data = new AnimationInfo { Effect = AnimationEffect.Breathing, Speed = 1 } } },
            };
        }
    }
}
