/*
 * Names a display and whether its dynamic crosshair is on; marked serializable.
 */
using System;

namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    [Serializable]
    public class DynamicCrosshairData
    {
        public string DisplayName { get; set; }
        public bool Enable { get; set; }
    }
}
