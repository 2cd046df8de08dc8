/*
 * Pushes a stored overlay configuration to a monitor and runs the dynamic crosshair. The dynamic
 * crosshair is a watcher that reacts to color events from the monitor. On such an event it stores
 * the chosen color in the profile, clears the dynamic flag and invokes a registered callback. The
 * helper instance and the callback are static, so all calls share one tracked watcher. The
 * callback has to be registered before any color event arrives, because it is invoked without a
 * null check.
 */
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Model.DataStructure;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using System;
using System.Threading.Tasks;
using System.Windows.Media;

namespace IXVEVO.Omen.Background.MewBg
{
    public class MewOverlayControlHelper
    {
        private static DynamicCrosshairHelper _dynamicCrosshairHelper;
        #region Sync Foreground Window Event
        public delegate void SyncForegroundEvent();
        private static SyncForegroundEvent _syncForegroundEvent;

        /// <summary>
        /// Only the first registration is kept. Later calls are ignored while a callback is set.
        /// </summary>
        public static void RegisterSyncForegroundEvent(SyncForegroundEvent syncForegroundEvent)
        {
            if (_syncForegroundEvent == null)
            {
                _syncForegroundEvent += syncForegroundEvent;
            }
        }
        #endregion

        /// <summary>
        /// Stops the tracked watcher regardless of which monitor it belongs to.
        /// </summary>
        public static void StopAllDynamicCrosshair()
        {
            if (_dynamicCrosshairHelper != null)
            {
                _dynamicCrosshairHelper.Stop();
                _dynamicCrosshairHelper = null;
            }
        }

        #region Single OSD data
        /// <summary>
        /// Both overlays are switched off first, then color, style, position and counter settings
        /// are written. Only the enabled overlays are switched back on at the end, so the changes
        /// are applied while nothing is shown.
        /// </summary>
        public static async Task SetOverlayDataInfo(OverlayDataInfo dataInfo, IntPtr handle)
        {
            if (dataInfo == null)
                return;

            await MonitorVCPConfiguration.SetFPSCounterStatus(OnOffSwitch.Off, handle);
            await MonitorVCPConfiguration.SetCrosshairStatus(OnOffSwitch.Off, handle);

            await MonitorVCPConfiguration.SetCrosshairColor(AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew), dataInfo.CrosshairColor, handle);
            await MonitorVCPConfiguration.SetCrosshairStyle(dataInfo.CrosshairStyleTable, handle);
            
            await MonitorVCPConfiguration.SetCrosshairPosition(dataInfo.Position_X, dataInfo.Position_Y, handle);
            await MonitorVCPConfiguration.SetFPSCounterLocation(dataInfo.FpsCounterLocation, handle);
            await MonitorVCPConfiguration.SetFPSCounterColor(AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew), dataInfo.FrameRateCounterColor, handle);

            if (dataInfo.FpsCounterStatus == OnOffSwitch.On)
                await MonitorVCPConfiguration.SetFPSCounterStatus(OnOffSwitch.On, handle);

            if (dataInfo.CrosshairOverlayStatus == OnOffSwitch.On)
                await MonitorVCPConfiguration.SetCrosshairStatus(OnOffSwitch.On, handle);

            // Any watcher for this handle is always stopped. It is restarted after a delay only
            // when the dynamic crosshair and the crosshair overlay are both on.
            MewSetDynamicCrosshair(false, handle);
            if (dataInfo.DynamicCrosshairEnable && dataInfo.CrosshairOverlayStatus == OnOffSwitch.On)
            {
                await Task.Delay(MewBackgroundConst.CrosshairColorDelayTime);
                MewSetDynamicCrosshair(true, handle);
            }
        }
        #endregion

        #region Dynamic Crosshair
        /// <summary>
        /// The event value is an offset from 0x0b00 into the product color list, so 0x0b02 selects
        /// the entry at index 2. The color is saved to the overlay profile of the watcher's
        /// monitor, falling back to the product default when nothing is stored.
        /// </summary>
        private static void OSDOpenEvent(UInt32 value)
        {
            var openColorVcp = 0x0b00;
            var index = value - openColorVcp;
            var selectedColor = AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew)[(int)index];

            var handle = _dynamicCrosshairHelper.GetHandle();
            var rootName = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);

            var data = MonitorStorageHelper.GetProfileValue<OverlayDataInfo>(Constants.Subkey.Overlay, Constants.Key.Overlay.DisplayInfo, rootName);
            if (data == null)
                data = AccessoryMonitorDefaultConfigHelper.OverlayDefaultConfiguration(DisplayProductEnum.Mew);

            data.CrosshairColor = (Color)ColorConverter.ConvertFromString(selectedColor);
            data.DynamicCrosshairEnable = false;

            MonitorStorageHelper.SetProfileValue(Constants.Subkey.Overlay, Constants.Key.Overlay.DisplayInfo, data, rootName);
            _syncForegroundEvent();
        }

        /// <summary>
        /// Enabling needs a non-null handle and replaces the tracked watcher. Disabling stops it
        /// only when the handle matches the tracked watcher, so a call for another monitor leaves
        /// it running.
        /// </summary>
        public static void MewSetDynamicCrosshair(Boolean enable, IntPtr? handle)
        {
            if (enable)
            {
                _dynamicCrosshairHelper = new DynamicCrosshairHelper(DisplayProductEnum.Mew, handle.Value, OSDOpenEvent);
                _dynamicCrosshairHelper.Run();
            }
            else
            {
                if (_dynamicCrosshairHelper != null && handle == _dynamicCrosshairHelper.GetHandle())
                {
                    _dynamicCrosshairHelper.Stop();
                    _dynamicCrosshairHelper = null;
                }
            }
        }
        #endregion
    }
}
