/*
 * Keeps the current profile id in the registry value CurrentProfile and calls every subscriber
 * after each change.
 */
using IXVEVO.Omen.Features.Services.Profiles.Common.ProfileService;
using Microsoft.Win32;

namespace IXVEVO.Omen.Features.Services.Profiles.Common.Profiles
{
    /// <summary>
    /// The current profile, kept in the registry; the host or the UI switches it.
    /// </summary>
    public class ProfileManager
    {
        private const string ProfilesKey = @"HKEY_CURRENT_USER\Software\IXVEVO\Omen\Profiles";
        private ProfileChangedHandler _profileChanged;

        public static ProfileManager Instance { get; } = new ProfileManager();

        /// <summary>
        /// Read on each access, so a change made by another process shows at once; a missing or
        /// non-string value gives Default.
        /// </summary>
        public string CurrentProfileId => Registry.GetValue(ProfilesKey, "CurrentProfile", null) as string ?? "Default";

        public void SubscribeProfileChanged(ProfileChangedHandler handler)
        {
            _profileChanged += handler;
        }

        public void ChangeProfile(string profileId)
        {
            // The write comes first, so handlers that read CurrentProfileId see the new id.
            Registry.SetValue(ProfilesKey, "CurrentProfile", profileId);
            _profileChanged?.Invoke();
        }
    }
}
