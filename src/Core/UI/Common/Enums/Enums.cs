/*
 * Picture modes are numbered 0 to 5; enhance levels One, Two and Three hold 0, 1 and 2.
 */
namespace IXVEVO.Omen.Core.UI.Common.Enums
{
    public enum PictureModes
    {
        Native,
        FPS,
        RTS,
        RPG,
        Movie,
        Night,
    }

    public enum HPEnhanceLevel
    {
        One,
        Two,
        Three,
    }
}
