/*
 * Translates the monitor's settings to and from VCP codes through DdcCi.SetVcp and DdcCi.GetVcp.
 * Every setter goes through Write, which sends its code/value pairs in order and then waits once,
 * so callers that await each setter space out their writes. Every getter goes through Read and
 * maps the raw number back to an enum, a list colour or a tuple. Lighting codes exist once per
 * zone, and ZoneCode picks between them. Colours travel as indexes into a preset list the caller
 * passes, so writer and reader must pass the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using IXVEVO.Omen.Core.Common.MonitorController;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Core.UI.Common.Enums;
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;

namespace IXVEVO.Omen.Core.Common.Monitor
{
    /// <summary>
    /// The monitor's values as VCP codes. Each Set writes, then waits its delay; each Get is null when the monitor does not answer.
    /// </summary>
    public static class MonitorVCPConfiguration
    {
        /// <summary>
        /// MCCS 0x10, 0x12, 0xDC; vendor codes, the lighting ones two each: Ambient (Ambient1), then Bottom (Ambient2).
        /// </summary>
        internal static class Vcp
        {
            /// <summary>
            /// From LightingMode up, each lighting code is the first of a pair to which ZoneCode
            /// adds 0 or 1, such as 0xF1 and 0xF2 for the two zones' modes; ApplyAllZones is used
            /// without a zone.
            /// </summary>
            public const byte Brightness = 0x10, Contrast = 0x12, PictureMode = 0xDC, EnhanceLevel = 0xE0, CrosshairColor = 0xE1,
                CrosshairStatus = 0xE2, CrosshairStyle = 0xE3, CrosshairX = 0xE4, CrosshairY = 0xE5, FpsCounterStatus = 0xE6,
                FpsCounterColor = 0xE7, FpsCounterLocation = 0xE8, TimerType = 0xE9, TimerColor = 0xEA, TimerMessage = 0xEB,
                TimerMinute = 0xEC, ResponseTime = 0xED, EdgeEnhancement = 0xEE, ShadowBoosting = 0xEF, Mprt = 0xF0,
                LightingMode = 0xF1, LedColor = 0xF3, LedCustomColor = 0xF5, LedCustomColorActive = 0xF7, BreathingSpeed = 0xF9,
                RandomColorSpeed = 0xFB, LedBrightness = 0xFD, ApplyAllZones = 0xFF;
        }

        /// <summary>
        /// The crosshair colour is written as this plus its index in the list; index == list count is Dynamic.
        /// </summary>
        internal const uint CrosshairColorBase = 0x0B00;
        /// <summary>
        /// Milliseconds Write waits after its last code when the caller passes no delay of its own.
        /// </summary>
        private const int DefaultDelay = 80;
        /// <summary>
        /// LED brightness levels 1-4 on the monitor's 0-10 scale.
        /// </summary>
        private static readonly uint[] LedLevels = { 0, 3, 5, 8, 10 };

        /// <summary>
        /// The pairs go out back to back in the given order; the one delay follows the last, so
        /// awaiting each Set leaves at least that many milliseconds between batches.
        /// </summary>
        private static async Task Write(IntPtr handle, int delay, params (byte Code, uint Value)[] values)
        {
            foreach (var (code, value) in values)
            {
                DdcCi.SetVcp(handle, code, value);
            }
            await Task.Delay(delay);
        }

        /// <summary>
        /// Zone defaults to Ambient, which ZoneCode leaves unchanged, so non-lighting codes are
        /// read as they stand.
        /// </summary>
        private static uint? Read(IntPtr handle, byte code, LightingZone zone = LightingZone.Ambient) => DdcCi.GetVcp(handle, ZoneCode(code, zone));

        /// <summary>
        /// Only the zone's parity counts: Ambient (0) and Ambient1 (2) add 0, Bottom (1) and
        /// Ambient2 (3) add 1, so LedBrightness 0xFD for Bottom becomes 0xFE.
        /// </summary>
        private static byte ZoneCode(byte code, LightingZone zone) => (byte)(code + (int)zone % 2);

        /// <summary>
        /// An unlisted colour gives IndexOf -1, which Max raises to 0, so it is written as the
        /// first preset.
        /// </summary>
        internal static uint ColorIndex(List<string> colorList, Color color) => (uint)Math.Max(0, colorList.IndexOf(color.ToString()));

        /// <summary>
        /// A null index fails the lifted comparison, as does one at or past the end, so 8 on an
        /// eight-entry list gives null.
        /// </summary>
        private static Color? ListColor(List<string> colorList, uint? index) => index < colorList.Count ? (Color)ColorConverter.ConvertFromString(colorList[(int)index]) : (Color?)null;

        public static Task SetPictureData(Dictionary<PictureModes, uint> pictureCode, PictureModes mode, HPEnhanceLevel level, IntPtr handle, int delay = DefaultDelay)
            => Write(handle, delay, (Vcp.PictureMode, pictureCode[mode]), (Vcp.EnhanceLevel, (uint)level));

        public static PictureModes? GetPictureData(Dictionary<PictureModes, uint> pictureCode, IntPtr handle)
        {
            var value = Read(handle, Vcp.PictureMode);
            // Reverse lookup of the raw code; a null or unmapped reading matches no pair and
            // FirstOrDefault gives null.
            return pictureCode.Where(pair => pair.Value == value).Select(pair => (PictureModes?)pair.Key).FirstOrDefault();
        }

        /// <summary>
        /// Native when the mode can't be read or has no entry in the map.
        /// </summary>
        public static PictureModes GetDefaultPicture(DisplayProductEnum product, Dictionary<PictureModes, uint> pictureCode, IntPtr handle)
            => GetPictureData(pictureCode, handle) ?? PictureModes.Native;

        public static HPEnhanceLevel? GetHPEnhanceLevelData(IntPtr handle) => (HPEnhanceLevel?)Read(handle, Vcp.EnhanceLevel);

        public static Task SetDisplayBrightness(uint value, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.Brightness, value));

        public static Task SetDisplayContrast(uint value, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.Contrast, value));

        public static Task SetResponseTime(uint value, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.ResponseTime, value));

        public static Task SetEdgeEnhancement(OnOffSwitch status, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.EdgeEnhancement, (uint)status));

        public static Task SetShadowBoosting(OnOffSwitch status, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.ShadowBoosting, (uint)status));

        public static Task SetMPRT(MPRTLevel level, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.Mprt, (uint)level));

        public static uint? GetBrightness(IntPtr handle) => Read(handle, Vcp.Brightness);

        public static uint? GetContrast(IntPtr handle) => Read(handle, Vcp.Contrast);

        public static uint? GetResponseTime(IntPtr handle) => Read(handle, Vcp.ResponseTime);

        public static OnOffSwitch? GetEdgePrecision(IntPtr handle) => (OnOffSwitch?)Read(handle, Vcp.EdgeEnhancement);

        public static OnOffSwitch? GetShadowVision(IntPtr handle) => (OnOffSwitch?)Read(handle, Vcp.ShadowBoosting);

        public static MPRTLevel? GetMPRT(IntPtr handle) => (MPRTLevel?)Read(handle, Vcp.Mprt);

        public static Task SetCrosshairStatus(OnOffSwitch status, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.CrosshairStatus, (uint)status));

        /// <summary>
        /// Writes CrosshairColorBase plus the list index, so entry 2 goes out as 0x0B02;
        /// DynamicCrosshairHelper compares the register with that same sum.
        /// </summary>
        public static Task SetCrosshairColor(List<string> colorList, Color color, IntPtr handle, int delay = DefaultDelay)
            => Write(handle, delay, (Vcp.CrosshairColor, CrosshairColorBase + ColorIndex(colorList, color)));

        /// <summary>
        /// Shape goes into the bits above the low byte and Size into the low byte: Shape 2 and Size
        /// 5 give 0x0205. GetCrosshairStyle splits it back correctly only while Size is below 256.
        /// </summary>
        public static Task SetCrosshairStyle(CrosshairStyleTable style, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.CrosshairStyle, style.Shape << 8 | style.Size));

        public static Task SetCrosshairPosition(uint x, uint y, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.CrosshairX, x), (Vcp.CrosshairY, y));

        public static Task SetFPSCounterStatus(OnOffSwitch status, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.FpsCounterStatus, (uint)status));

        public static Task SetFPSCounterLocation(uint location, IntPtr handle, int delay = DefaultDelay) => Write(handle, delay, (Vcp.FpsCounterLocation, location));

        /// <summary>
        /// Unlike the crosshair, the FPS counter colour is written as the bare index, which
        /// GetFPSCounterColor reads back the same way.
        /// </summary>
        public static Task SetFPSCounterColor(List<string> colorList, Color color, IntPtr handle, int delay = DefaultDelay)
            => Write(handle, delay, (Vcp.FpsCounterColor, ColorIndex(colorList, color)));

        public static OnOffSwitch? GetCrosshairStatus(IntPtr handle) => (OnOffSwitch?)Read(handle, Vcp.CrosshairStatus);

        public static CrosshairStyleTable GetCrosshairStyle(CrosshairStyleTable style, IntPtr handle)
        {
            var value = Read(handle, Vcp.CrosshairStyle);
            // Reverses SetCrosshairStyle's packing: 0x0205 gives Shape 2 and Size 5.
            return value == null ? null : new CrosshairStyleTable { Shape = value.Value >> 8, Size = value.Value & 0xFF };
        }

        public static Tuple<Color?, bool> GetCrosshairColor(List<string> colorList, IntPtr handle)
        {
            // The lifted subtraction keeps null when the read fails; 0x0B02 gives index 2.
            var index = Read(handle, Vcp.CrosshairColor) - CrosshairColorBase;
            // The flag is true when the index equals the list count, and ListColor then gives a
            // null colour, so 0x0B08 on eight presets gives (null, true).
            return index == null ? null : Tuple.Create(ListColor(colorList, index), index == colorList.Count);
        }

        public static uint? GetCrosshairPositionX(IntPtr handle) => Read(handle, Vcp.CrosshairX);

        public static uint? GetCrosshairPositionY(IntPtr handle) => Read(handle, Vcp.CrosshairY);

        public static OnOffSwitch? GetFPSCounterStatus(IntPtr handle) => (OnOffSwitch?)Read(handle, Vcp.FpsCounterStatus);

        public static Color? GetFPSCounterColor(List<string> colorList, IntPtr handle) => ListColor(colorList, Read(handle, Vcp.FpsCounterColor));

        public static uint? GetFPSCounterLocation(IntPtr handle) => Read(handle, Vcp.FpsCounterLocation);

        public static TimerType? GetTimerType(IntPtr handle) => (TimerType?)Read(handle, Vcp.TimerType);

        public static Color? GetTimerColor(List<string> colorList, IntPtr handle) => ListColor(colorList, Read(handle, Vcp.TimerColor));

        public static uint? GetTimerMessage(IntPtr handle) => Read(handle, Vcp.TimerMessage);

        public static uint? GetTimerMinute(IntPtr handle) => Read(handle, Vcp.TimerMinute);

        /// <summary>
        /// The mode (0 static, 1 + effect), then the preset colour, custom colour (0xRRGGBB) and whether it is active, or the effect's speed.
        /// </summary>
        public static Task SetMonitorLightingInfo(AccessoryMonitorLightingInfo info, LightingZone zone, DisplayProductEnum product, IntPtr handle, int delay = DefaultDelay)
        {
            if (info.Data is AnimationInfo animation)
            {
                // Breathing has its own speed code, and every other effect uses RandomColorSpeed.
                var speedCode = animation.Effect == AnimationEffect.Breathing ? Vcp.BreathingSpeed : Vcp.RandomColorSpeed;
                // The mode is the effect plus 1, leaving 0 for static colour; GetLightingMode
                // subtracts the 1 again.
                return Write(handle, delay, (ZoneCode(Vcp.LightingMode, zone), (uint)animation.Effect + 1), (ZoneCode(speedCode, zone), animation.Speed));
            }
            // Data must be a ColorDataInfo here: another type throws InvalidCastException, and
            // null fails on the next line.
            var color = (ColorDataInfo)info.Data;
            var custom = color.CustomColor;
            // Static lighting writes mode 0, the preset's list index, the packed custom colour and
            // the custom flag, in that order and all to the chosen zone's codes; R 0x12, G 0x34, B
            // 0x56 pack to 0x123456.
            return Write(handle, delay, (ZoneCode(Vcp.LightingMode, zone), 0),
                (ZoneCode(Vcp.LedColor, zone), ColorIndex(AccessoryMonitorDefaultConfigHelper.CrosshairColorList(product), color.ColorInfo)),
                (ZoneCode(Vcp.LedCustomColor, zone), (uint)(custom.R << 16 | custom.G << 8 | custom.B)),
                (ZoneCode(Vcp.LedCustomColorActive, zone), color.IsCustomColor ? 1u : 0u));
        }

        /// <summary>
        /// The level indexes LedLevels, so it must be 0 to 4: 3 writes 8, and 5 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Task SetLEDBrightnessLevel(uint level, LightingZone zone, IntPtr handle, int delay = DefaultDelay)
            => Write(handle, delay, (ZoneCode(Vcp.LedBrightness, zone), LedLevels[level]));

        public static Task LightingApplyAllZone(LightingZone zone, bool applyAll, IntPtr handle, int delay = DefaultDelay)
            => Write(handle, delay, (Vcp.ApplyAllZones, applyAll ? 1u : 0u));

        public static Tuple<LightingMode, AnimationEffect> GetLightingMode(LightingZone zone, IntPtr handle)
        {
            var value = Read(handle, Vcp.LightingMode, zone);
            // 0 reads as Color with Breathing as a filler effect; any other value v is Animation
            // with effect v - 1, so 2 gives effect 1.
            return value == null ? null : Tuple.Create(value == 0 ? LightingMode.Color : LightingMode.Animation, value == 0 ? AnimationEffect.Breathing : (AnimationEffect)(value - 1));
        }

        public static Tuple<bool, Color?, Color?> GetLedStaticColor(LightingZone zone, List<string> colorList, IntPtr handle)
        {
            var active = Read(handle, Vcp.LedCustomColorActive, zone);
            var custom = Read(handle, Vcp.LedCustomColor, zone);
            // Splits the packed value with byte casts, so 0x123456 gives R 0x12, G 0x34, B 0x56.
            var customColor = custom == null ? (Color?)null : Color.FromArgb(0xFF, (byte)(custom >> 16), (byte)(custom >> 8), (byte)custom);
            // The whole result is null when the active flag can't be read, even if both colours
            // can.
            return active == null ? null : Tuple.Create(active == 1, ListColor(colorList, Read(handle, Vcp.LedColor, zone)), customColor);
        }

        public static uint? GetLedBrightness(LightingZone zone, IntPtr handle) => Read(handle, Vcp.LedBrightness, zone);

        public static uint? GetBreathingSpeed(LightingZone zone, IntPtr handle) => Read(handle, Vcp.BreathingSpeed, zone);

        public static uint? GetRandomColorSpeed(LightingZone zone, IntPtr handle) => Read(handle, Vcp.RandomColorSpeed, zone);

        /// <summary>
        /// The pattern match turns a failed read into null and any value other than 1 into false.
        /// </summary>
        public static bool? GetApplyAllZonesStatus(LightingZone zone, IntPtr handle) => Read(handle, Vcp.ApplyAllZones) is uint value ? value == 1 : (bool?)null;
    }
}
