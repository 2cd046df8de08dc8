/*
 * An animation's effect and speed; Clone copies both value fields, so the copy changes
 * independently.
 */
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;

namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    public class AnimationInfo
    {
        public AnimationEffect Effect { get; set; }
        public uint Speed { get; set; }

        public AnimationInfo Clone()
        {
            return (AnimationInfo)MemberwiseClone();
        }
    }
}
