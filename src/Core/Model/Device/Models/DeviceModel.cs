/*
 * Answers whether an accessory is attached; only Mew can report true, when AccessoryDisplayHelper
 * currently finds at least one matching monitor.
 */
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryEnums;

namespace IXVEVO.Omen.Core.Model.Device.Models
{
    public class DeviceModel
    {
        public static DeviceModel Instance { get; } = new DeviceModel();

        public bool IsAccessoryAttached(AccessoryType type)
        {
            return type == AccessoryType.Mew && AccessoryDisplayHelper.Instance.ConnectedMew.Count > 0;
        }
    }
}
