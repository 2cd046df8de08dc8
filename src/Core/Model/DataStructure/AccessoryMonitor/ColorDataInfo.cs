/*
 * Static lighting colours: GetColor returns the custom one when flagged. WPF Color is a struct, so
 * Clone gives independent colours.
 */
using System.Windows.Media;

namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    public class ColorDataInfo
    {
        public Color ColorInfo { get; set; }
        public Color CustomColor { get; set; }
        public bool IsCustomColor { get; set; }

        public Color GetColor()
        {
            return IsCustomColor ? CustomColor : ColorInfo;
        }

        public ColorDataInfo Clone()
        {
            return (ColorDataInfo)MemberwiseClone();
        }
    }
}
