/*
 * Lighting enums; Color aliases Static, so both are 0 and compare equal, and Animation is 1.
 */
namespace IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting
{
    public enum LightingMode
    {
        Static,
        Color = Static,
        Animation,
    }

    public enum AnimationEffect
    {
        Breathing,
        RandomColor,
    }

    public enum Broadcaster
    {
        Omen,
        Other,
    }
}
