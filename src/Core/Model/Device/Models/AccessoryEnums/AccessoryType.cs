/*
 * Single accessory kind, Mew, valued 0, so default(AccessoryType) is Mew.
 */
namespace IXVEVO.Omen.Core.Model.Device.Models.AccessoryEnums
{
    public enum AccessoryType
    {
        Mew,
    }
}
