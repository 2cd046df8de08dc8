using System;

namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    /// <summary>
    /// What the OMEN UI sends to switch the dynamic crosshair of one display.
    /// </summary>
    [Serializable]
    public class DynamicCrosshairData
    {
        public string DisplayName { get; set; }
        public bool Enable { get; set; }
    }
}
