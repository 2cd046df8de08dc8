/*
 * BrightnessLevel gives LOW to VERYHIGH the same values 1-4 as level1 to level4. TimerType and
 * MPRTLevel are cast to and from raw VCP readings.
 */
namespace IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums
{
    public enum BrightnessLevel : uint
    {
        level1 = 1,
        level2 = 2,
        level3 = 3,
        level4 = 4,
        LOW = level1,
        MEDIUM = level2,
        HIGH = level3,
        VERYHIGH = level4,
    }

    public enum TimerType
    {
        OFF,
        Speedrun,
        Countdown,
    }

    public enum MPRTLevel
    {
        Off,
        Level1,
        Level2,
        Level3,
    }
}
