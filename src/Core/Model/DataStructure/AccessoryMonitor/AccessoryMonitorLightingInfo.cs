/*
 * Settings of one lighting mode; Clone gives a ColorDataInfo or AnimationInfo in Data its own
 * memberwise copy, so the clone's Data can change apart from the original.
 */
using System;
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;

namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    public class AccessoryMonitorLightingInfo : ICloneable
    {
        public LightingMode Mode { get; set; }
        /// <summary>
        /// A ColorDataInfo or an AnimationInfo.
        /// </summary>
        public object Data { get; set; }
        public Broadcaster Broadcaster { get; set; }

        public object Clone()
        {
            // Data of any other type, or null, becomes null in the clone.
            var data = Data is ColorDataInfo color ? color.Clone() : (Data as AnimationInfo)?.Clone() as object;
            return new AccessoryMonitorLightingInfo { Mode = Mode, Data = data, Broadcaster = Broadcaster };
        }
    }
}
