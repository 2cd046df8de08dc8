/*
 * Two display products; HP_OMEN_32s is 0 and Mew is 1.
 */
namespace IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay
{
    public enum DisplayProductEnum
    {
        HP_OMEN_32s,
        Mew,
    }
}
