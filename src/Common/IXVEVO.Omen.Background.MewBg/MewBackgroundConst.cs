/*
 * Shared delay values and a "Refresh" string kept as constants; C# copies const values into each
 * referencing assembly, so changing one means rebuilding its callers.
 */
namespace IXVEVO.Omen.Background.MewBg
{
    public class MewBackgroundConst
    {
        public const int CommandDelayTime = 80;
        public const int PlugInDelayTime = 1500;
        public const int CrosshairColorDelayTime = 300;
        public const int ShadowVisionDelayTime = 350;
        public const int ResponseTimeDelayTime = 350;
        public const int PictureDelayTime = 450;

        public const string Refresh = "Refresh";
    }
}
