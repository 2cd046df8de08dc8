/*
 * Groups string constants in three tiers: Subkey lists four section names, Key nests one class per
 * section holding that section's entry names, and KeyName holds a lone name. Every value comes
 * from nameof, so it equals its own identifier, and renaming an identifier changes the string it
 * holds.
 */
namespace IXVEVO.Omen.Core.Model.DataStructure
{
    public class Constants
    {
        public static class Subkey
        {
            public const string Picture = nameof(Picture);
            public const string Settings = nameof(Settings);
            public const string Overlay = nameof(Overlay);
            public const string Lighting = nameof(Lighting);
        }

        public static class Key
        {
            public static class Picture
            {
                public const string PictureMode = nameof(PictureMode);
                public const string EnhanceLevel = nameof(EnhanceLevel);
            }

            public static class Settings
            {
                /// <summary>
                /// Settings.DisplayInfo and Overlay.DisplayInfo both hold "DisplayInfo"; only the
                /// enclosing class tells them apart.
                /// </summary>
                public const string DisplayInfo = nameof(DisplayInfo);
            }

            public static class Overlay
            {
                public const string DisplayInfo = nameof(DisplayInfo);
            }

            public static class Lighting
            {
                public const string LightingInfoAmbient = nameof(LightingInfoAmbient);
                public const string LightingInfoBottom = nameof(LightingInfoBottom);
                public const string BrightnessAmbient = nameof(BrightnessAmbient);
                public const string BrightnessBottom = nameof(BrightnessBottom);
                public const string ApplyAllZones = nameof(ApplyAllZones);
            }
        }

        public static class KeyName
        {
            public const string LastStaticColor = nameof(LastStaticColor);
        }
    }
}
