namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    /// <summary>
    /// On the monitor Ambient and Ambient1 are one zone, Bottom and Ambient2 the other.
    /// </summary>
    public enum LightingZone
    {
        Ambient,
        Bottom,
        Ambient1,
        Ambient2,
    }
}
