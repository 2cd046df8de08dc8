/*
 * Plain property bag for display settings: brightness, contrast and response time as unchecked
 * unsigned numbers, plus two on/off features and an MPRT level.
 */
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;

namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    public class SettingDataInfo
    {
        public uint DisplayBrightness { get; set; }
        public uint DisplayContrast { get; set; }
        public uint ResponseTime { get; set; }
        public OnOffSwitch ShadowBoostingStatus { get; set; }
        public OnOffSwitch EdgeEnhancementStatus { get; set; }
        public MPRTLevel MPRTValue { get; set; }
    }
}
