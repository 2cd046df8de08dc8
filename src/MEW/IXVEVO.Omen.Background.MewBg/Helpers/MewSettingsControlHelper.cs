/*
 * Applies a stored settings object to a monitor in a fixed order, with pauses between groups of
 * commands. MPRT is switched off before brightness and contrast are written, and the stored MPRT
 * value is restored only at the end.
 */
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using System;
using System.Threading.Tasks;

namespace IXVEVO.Omen.Background.MewBg
{
    public static class MewSettingsControlHelper
    {
        public static async Task SetSettingsDataInfo(SettingDataInfo dataInfo, IntPtr handle)
        {
            if (dataInfo == null)
                return;

            await MonitorVCPConfiguration.SetResponseTime(dataInfo.ResponseTime, handle: handle, delay: MewBackgroundConst.ResponseTimeDelayTime);
            await MonitorVCPConfiguration.SetEdgeEnhancement(dataInfo.EdgeEnhancementStatus, handle);
            
            await MonitorVCPConfiguration.SetShadowBoosting(dataInfo.ShadowBoostingStatus, handle: handle, delay: MewBackgroundConst.ShadowVisionDelayTime);
            // MPRT is forced off here and set to the stored value after brightness and contrast.
            // The command delays separate these steps.
            await MonitorVCPConfiguration.SetMPRT(MPRTLevel.Off, handle);
            await Task.Delay(MewBackgroundConst.CommandDelayTime);

            await MonitorVCPConfiguration.SetDisplayBrightness(dataInfo.DisplayBrightness, handle);
            await MonitorVCPConfiguration.SetDisplayContrast(dataInfo.DisplayContrast, handle);

            await Task.Delay(MewBackgroundConst.CommandDelayTime);
            await MonitorVCPConfiguration.SetMPRT(dataInfo.MPRTValue, handle);
        }
    }
}
