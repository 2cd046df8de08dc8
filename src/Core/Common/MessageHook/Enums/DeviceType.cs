/*
 * Device kinds; OmenHwndSourceHook raises DevNodeAccessory on device-node changes.
 */
namespace IXVEVO.Omen.Core.Common.MessageHook.Enums
{
    public enum DeviceType
    {
        DevNodeAccessory,
        Other,
    }
}
