/*
 * Crosshair shape and size, packed into one VCP value as Shape<<8|Size.
 */
namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor
{
    public class CrosshairStyleTable
    {
        public uint Shape { get; set; }

        public uint Size { get; set; }
    }
}
