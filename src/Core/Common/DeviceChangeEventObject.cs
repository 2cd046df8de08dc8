/*
 * Payload handed to device-change actions, naming which kind of device changed.
 */
using IXVEVO.Omen.Core.Common.MessageHook.Enums;

namespace IXVEVO.Omen.Core.Common
{
    public class DeviceChangeEventObject
    {
        public DeviceType Type { get; set; }
    }
}
