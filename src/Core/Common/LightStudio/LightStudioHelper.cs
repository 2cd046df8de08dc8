using System;
using System.Linq;
using IXVEVO.Omen.Core.Common.PipeUtility;
using Microsoft.Win32;

namespace IXVEVO.Omen.Core.Common.LightStudio
{
    /// <summary>
    /// Whether OMEN Light Studio is installed and drives the device's lighting; a message on its pipe hands the lighting back.
    /// </summary>
    public class LightStudioHelper
    {
        private const string LightStudioKey = @"Software\IXVEVO\OMEN Light Studio";
        private readonly string _deviceName;

        public LightStudioHelper(string deviceName, Action backFromLightStudio)
        {
            _deviceName = deviceName;
            new PipeServerV2("IXVEVO.Omen.LightStudio." + deviceName, msg => backFromLightStudio()).StartServer();
        }

        public bool IsLightStudioInstalled
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(LightStudioKey))
                {
                    return key != null;
                }
            }
        }

        public bool IsLightStudioItem => (Registry.GetValue(@"HKEY_CURRENT_USER\" + LightStudioKey, "Items", null) as string[])?.Contains(_deviceName) == true;
    }
}
