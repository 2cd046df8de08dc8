/*
 * Stores monitor settings as JSON strings in the registry under a root id, a profile id and a
 * sub-key. The plain overloads fetch the current profile from ProfileManager on each call, so
 * after a switch they use the new profile's keys. The ByProfileId overloads can address any
 * profile.
 */
using IXVEVO.Omen.Features.Services.Profiles.Common.Profiles;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor
{
    /// <summary>
    /// The monitor's values in the registry: HKCU\Software\IXVEVO\Omen\Monitor\rootId\profileId\subKey, each value as JSON.
    /// </summary>
    public static class MonitorStorageHelper
    {
        private const string MonitorKey = @"Software\IXVEVO\Omen\Monitor\";
        /// <summary>
        /// Auto writes type names only where the runtime type differs from the declared one, so the
        /// object-typed AccessoryMonitorLightingInfo.Data comes back as ColorDataInfo or
        /// AnimationInfo.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        private static string CurrentProfileId => ProfileManager.Instance.CurrentProfileId;

        private static string KeyName(string rootId, string profileId, string subKey) => $@"HKEY_CURRENT_USER\{MonitorKey}{rootId}\{profileId}\{subKey}";

        public static void CreateProfileStorage(string rootId)
        {
            // Creates the current profile's key, or opens it if it exists, and releases the handle
            // at once.
            Registry.CurrentUser.CreateSubKey(MonitorKey + rootId + @"\" + CurrentProfileId).Dispose();
        }

        public static bool CheckKeyExist(string subKey, string key, string rootId) => CheckKeyExistByProfileId(CurrentProfileId, subKey, key, rootId);

        public static void SetProfileValue(string subKey, string key, object value, string rootId) => SetValueByProfileId(subKey, key, value, rootId, CurrentProfileId);

        public static T GetProfileValue<T>(string subKey, string key, string rootId) => GetProfileValueByProfileId<T>(CurrentProfileId, subKey, key, rootId, null);

        public static void SetValueByProfileId(string subKey, string key, object value, string rootId, string profileId)
        {
            // Registry.SetValue creates any missing keys along the path.
            Registry.SetValue(KeyName(rootId, profileId, subKey), key, JsonConvert.SerializeObject(value, JsonSettings));
        }

        public static bool CheckKeyExistByProfileId(string profileId, string subKey, string key, string rootId)
        {
            // GetValue gives null both for a missing key and for a missing value, so either one
            // counts as absent.
            return Registry.GetValue(KeyName(rootId, profileId, subKey), key, null) != null;
        }

        public static T GetProfileValueByProfileId<T>(string profileId, string subKey, string key, string rootId, object defaultData)
        {
            var json = Registry.GetValue(KeyName(rootId, profileId, subKey), key, null) as string;
            // A missing or non-string value gives defaultData, or default(T) when that is null (0
            // for int); a defaultData of another type throws InvalidCastException.
            return json == null ? (T)(defaultData ?? default(T)) : JsonConvert.DeserializeObject<T>(json, JsonSettings);
        }

        /// <summary>
        /// A string value on the rootId key itself.
        /// </summary>
        public static void SetRegistryValue(string name, string value, string rootId)
        {
            Registry.SetValue($@"HKEY_CURRENT_USER\{MonitorKey}{rootId}", name, value);
        }
    }
}
