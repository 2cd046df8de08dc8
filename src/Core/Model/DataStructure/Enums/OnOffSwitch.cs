/*
 * Two-state switch; Off is 0 and On is 1 by declaration order.
 */
namespace IXVEVO.Omen.Core.Model.DataStructure.Enums
{
    public enum OnOffSwitch
    {
        Off,
        On,
    }
}
