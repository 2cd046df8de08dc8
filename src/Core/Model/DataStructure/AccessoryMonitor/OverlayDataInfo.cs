/*
 * Plain property bag for overlay settings: on/off states, crosshair style and colours, crosshair
 * position, counter location and timer values. No member checks ranges, so any uint or enum value
 * is stored as given.
 */
using System.Windows.Media;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;

namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    public class OverlayDataInfo
    {
        public OnOffSwitch CrosshairOverlayStatus { get; set; }
        public OnOffSwitch FpsCounterStatus { get; set; }
        public OnOffSwitch TimerStatus { get; set; }
        public CrosshairStyleTable CrosshairStyleTable { get; set; }
        /// <summary>
        /// Colours use System.Windows.Media.Color, not the System.Drawing types that
        /// AccessoryDisplayHelper imports.
        /// </summary>
        public Color CrosshairColor { get; set; }
        public Color FrameRateCounterColor { get; set; }
        public Color TimerColor { get; set; }
        public bool DynamicCrosshairEnable { get; set; }
        /// <summary>
        /// The crosshair's position in pixels within its display.
        /// </summary>
        public uint Position_X { get; set; }
        /// <summary>
        /// Unsigned, like Position_X, so neither coordinate can be negative.
        /// </summary>
        public uint Position_Y { get; set; }
        public uint FpsCounterLocation { get; set; }
        public uint TimerMessageIndex { get; set; }
        public uint TimerMinute { get; set; }
        public TimerType TimerType { get; set; }
    }
}
