/*
 * Keeps a per-device profile store for each connected Mew display and pushes the stored lighting,
 * picture, overlay and settings values to the hardware. Initial starts a named pipe server for
 * crosshair requests and subscribes to profile changes, device changes, display-settings changes
 * and foreground sync. It also seeds storage and runs ExecuteOSDSync for each device before the
 * first apply. OnProfileChanged is the central path: it fills missing storage keys with defaults,
 * then, under a static lock, cancels any earlier apply task and starts a new one. That task runs
 * lighting, picture, overlay and settings in that order, with a delay between steps. While a run
 * is active, a block string is sent over pipes to UI-side listeners, and an unblock string is sent
 * once every step has finished.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using IXVEVO.Omen.Core.Background.Basic;
using IXVEVO.Omen.Core.Common;
using IXVEVO.Omen.Core.Common.LightStudio;
using IXVEVO.Omen.Core.Common.PipeUtility;
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.Device.Models;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using Microsoft.Win32;
using IXVEVO.Omen.Core.UI.Common.Enums;
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;
using IXVEVO.Omen.Features.Services.Profiles.Common.Profiles;
using System.Threading;
using IXVEVO.Omen.Features.Services.Profiles.Common.ProfileService;
using IXVEVO.Omen.Core.Common.Utilities;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryEnums;
using IXVEVO.Omen.Core.Common.Extensions;
using IXVEVO.Omen.Core.Common.MessageHook.Enums;
using IXVEVO.Omen.Core.Common.MonitorController;
using System.Runtime.InteropServices;
using IXVEVO.Omen.Core.Model.DataStructure;

namespace IXVEVO.Omen.Background.MewBg
{
    public class Entry : BaseEntry
    {
        #region Private Fields
        /// <summary>
        /// Apply run started by the latest OnProfileChanged. It is read and replaced only under
        /// _profileLocker, so a new run can cancel it and wait for it first.
        /// </summary>
        private Task _profileTask;
        /// <summary>
        /// Paired with _profileTask and replaced on every run. The run checks its token only
        /// between reset steps.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Reassigned for every outgoing message, so it holds only the most recently created
        /// client.
        /// </summary>
        private PipeClientV2 _pipeClient;
        private PipeServerV2 _pipeServer;
        private MewOSDSyncHelper _mewOSDSyncHelper;
        private LightStudioHelper _lightStudioHelper;

        /// <summary>
        /// Static lock that serializes OnProfileChanged. Callers include the profile event, Initial
        /// and the thread-pool task started in DeviceChanged.
        /// </summary>
        private static readonly object _profileLocker = new object();

        /// <summary>
        /// Receivers of the block/unblock string sent by SendBlockMessage. When onlyLighting is
        /// true, a client is created for the lighting pipe alone and this list is not used.
        /// </summary>
        private readonly List<string> _pipeNameList = new List<string>()
        {"IXVEVO.Omen.Background.MewSettings", "IXVEVO.Omen.Background.MewOverlay",
        "IXVEVO.Omen.Background.MewPicture","IXVEVO.Omen.Background.MewLighting",};

        #endregion

        public override bool Initial()
        {
            _lightStudioHelper = new LightStudioHelper("Mew", BackFromOLSBGCallback);
            // The server name ends with the current session id, so each session listens on its own
            // pipe. For example, session 1 appends "1".
            _pipeServer = new PipeServerV2("IXVEVO.Omen.Background.MewBg" + Process.GetCurrentProcess().SessionId, ReceiveMessage);
            _pipeServer.StartServer();
            _mewOSDSyncHelper = new MewOSDSyncHelper();

            ProfileManager.Instance.SubscribeProfileChanged(OnProfileChanged);
            OmenHwndSourceHook.Instance.RegisterDeviceChangeEvent(DeviceChanged);

            foreach (IntPtr handle in AccessoryDisplayHelper.Instance.ConnectedMew)
            {
                // Every storage call in this class keys a device as "Mew" followed by its serial
                // number.
                string id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);
                MonitorStorageHelper.CreateProfileStorage(id);
                // Runs before any apply, so whatever it stores under the current profile id is in
                // place when OnProfileChanged reads storage below.
                ExecuteOSDSync(handle, ProfileManager.Instance.CurrentProfileId);
            }

            if (DeviceModel.Instance.IsAccessoryAttached(AccessoryType.Mew))
            {
                // Calls OnProfileChanged once per connected handle. Each call reapplies to all
                // devices, and each later call cancels and waits for the run started by the
                // earlier one.
                foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
                {
                    OnProfileChanged();
                }
            }
           
            // The handler only queues work on the thread pool, so the delays inside it do not hold
            // the thread that raises this static event.
            SystemEvents.DisplaySettingsChanged += DisplaySettingsChanged;
            MewOverlayControlHelper.RegisterSyncForegroundEvent(SyncForeground);
            return base.Initial();
        }

        private void DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Fire-and-forget: dynamic crosshair is turned off on each device, then turned back on
            // after CrosshairColorDelayTime only if the stored overlay enables it.
            _ = Task.Run(async () =>
            {
                if (DeviceModel.Instance.IsAccessoryAttached(AccessoryType.Mew))
                {
                    foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
                    {
                        MewOverlayControlHelper.MewSetDynamicCrosshair(false, item);
                        await Task.Delay(MewBackgroundConst.CrosshairColorDelayTime);

                        string id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(item);

                        // Seeds the overlay defaults when the key is missing, so the read below
                        // finds a value.
                        if (!MonitorStorageHelper.CheckKeyExist("Overlay", "DisplayInfo", id))
                        {
                            MonitorStorageHelper.SetProfileValue("Overlay", "DisplayInfo", AccessoryMonitorDefaultConfigHelper.OverlayDefaultConfiguration(DisplayProductEnum.HP_OMEN_32s), id);
                        }
                        var overlayProfile = MonitorStorageHelper.GetProfileValue<OverlayDataInfo>("Overlay", "DisplayInfo", id);
                        // A null profile, or one with the flag cleared, leaves the crosshair off
                        // after the earlier disable.
                        if (overlayProfile != null && overlayProfile.DynamicCrosshairEnable)
                        {
                            MewOverlayControlHelper.MewSetDynamicCrosshair(overlayProfile.DynamicCrosshairEnable, item);
                        }
                    }
                }
            });
        }
       
        private void DeviceChanged(DeviceChangeEventObject obj)
        {
            // Only accessory device-node changes are handled; every other device type returns at
            // once.
            if (obj.Type != DeviceType.DevNodeAccessory)
            {
                return;
            }
            MewOverlayControlHelper.StopAllDynamicCrosshair();
            foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
            {
                string id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(item);
                // Ensures storage exists for each handle present after the change, before any
                // reapply reads from it.
                MonitorStorageHelper.CreateProfileStorage(id);
            }
            if (DeviceModel.Instance.IsAccessoryAttached(AccessoryType.Mew))
            {
                _ = Task.Run(async () =>
                {
                    // The reapply waits PlugInDelayTime and runs off the event thread. It is
                    // repeated once per connected handle, with the same cancel-and-wait behaviour
                    // as in Initial.
                    await Task.Delay(MewBackgroundConst.PlugInDelayTime);
                    foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
                    {
                        this.OnProfileChanged();
                    }
                });
            }
        }

        private void OnProfileChanged()
        {
            this.LogInfo("----------[MEW_BACKGROUND] OnProfileChanged----------");
            // Nothing is written or applied when no Mew accessory is attached.
            if (!DeviceModel.Instance.IsAccessoryAttached(AccessoryType.Mew))
            {
                return;
            }

            foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
            {
                // Defaults are written outside the lock, before the run starts, so each reset step
                // reads keys that already exist.
                WriteDefaultDataToStorage(item);
            }

            lock (_profileLocker)
            {
                if (OmenSessionHelper.IsOmenUiRunning)
                {
                    // The block is sent before the earlier run is cancelled. A cancelled run
                    // returns without sending the unblock, so the unblock comes from whichever run
                    // finishes all steps.
                    SendBlockMessage(bool.TrueString);
                }

                if (_profileTask != null && !_profileTask.IsCompleted && _tokenSource != null)
                {
                    try
                    {
                        // Cancel then Wait blocks this caller until the earlier run reaches its
                        // next token check or ends. Wait throws if that task faulted (for example
                        // from Task.WaitAll in a reset step) or was cancelled before it started;
                        // the exception is logged and a new run starts anyway.
                        _tokenSource.Cancel();
                        _profileTask.Wait();
                    }
                    catch (Exception ex)
                    {
                        this.LogError("Mew background error: " + ex.Message);
                    }
                }
                _tokenSource = new CancellationTokenSource();
                var token = _tokenSource.Token;
                // The token is also passed to Task.Run, so a cancel that lands before the task
                // starts prevents it from running at all.
                this._profileTask = Task.Run(async () =>
                {
                    if (!token.IsCancellationRequested)
                    {
                        // Lighting is skipped only when both light studio flags are true;
                        // otherwise the stored lighting is pushed first.
                        if (!this._lightStudioHelper.IsLightStudioInstalled || !this._lightStudioHelper.IsLightStudioItem)
                        {
                            this.ResetLighting();
                            await Task.Delay(MewBackgroundConst.CommandDelayTime);
                        }
                    }
                    else { return; }
                    if (!token.IsCancellationRequested)
                    {
                        // Each reset method blocks on Task.WaitAll, so cancellation can take
                        // effect only between these steps, never in the middle of one.
                        this.ResetPicture();
                        await Task.Delay(MewBackgroundConst.CommandDelayTime);
                    }
                    else { return; }
                    if (!token.IsCancellationRequested)
                    {
                        this.ResetOverlay();
                        await Task.Delay(MewBackgroundConst.CommandDelayTime);
                    }
                    else { return; }
                    if (!token.IsCancellationRequested)
                    {
                        // Settings is the last step, so no delay follows it.
                        this.ResetSettings();
                    }
                    else { return; }
                    if (OmenSessionHelper.IsOmenUiRunning)
                    {
                        SendBlockMessage(bool.FalseString);
                    }
                }, token);
            }
        }
        /// <summary>
        /// Asks the overlay window to refresh its data.
        /// </summary>
        private void SyncForeground()
        {
            // The refresh is sent only when the UI is running. It goes to the overlay pipe and is
            // not awaited.
            if (!OmenSessionHelper.IsOmenUiRunning)
            {
                return;
            }
            PerseusRevMsg sendmsg = new PerseusRevMsg { SendParameter = MewBackgroundConst.Refresh };
            _pipeClient = new PipeClientV2("IXVEVO.Omen.Background.MewOverlay");
            _ = _pipeClient.SendMsgAsync(sendmsg);
        }

        private void ResetPicture()
        {
            this.LogInfo("----------[MEW_BACKGROUND] ResetPicture----------");
            // Starts one SetPictureData task per device, so all devices are written at once.
            // WaitAll then blocks the apply run until every task is done and rethrows any task
            // failure as an AggregateException.
            List<Task> tasks = new List<Task>();
            foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
            {
                var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(item);
                PictureModes pm = MonitorStorageHelper.GetProfileValue<PictureModes>("Picture", "PictureMode", id);
                HPEnhanceLevel el = MonitorStorageHelper.GetProfileValue<HPEnhanceLevel>("Picture", "EnhanceLevel", id);
                tasks.Add(MonitorVCPConfiguration.SetPictureData(AccessoryMonitorDefaultConfigHelper.GetPictureCode(DisplayProductEnum.HP_OMEN_32s), pm, el, item, MewBackgroundConst.PictureDelayTime));
            }
            Task.WaitAll(tasks.ToArray());
        }

        private void ResetOverlay()
        {
            this.LogInfo("----------[MEW_BACKGROUND] ResetOverlay----------");
            List<Task> tasks = new List<Task>();
            foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
            {
                var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(item);
                // The overlay values are read from storage and sent per device as they are.
                // WriteDefaultDataToStorage has already seeded them in OnProfileChanged.
                var setting = MonitorStorageHelper.GetProfileValue<OverlayDataInfo>("Overlay", "DisplayInfo", id);
                tasks.Add(MewOverlayControlHelper.SetOverlayDataInfo(setting, item));
            }
            Task.WaitAll(tasks.ToArray());
        }

        private void ResetSettings()
        {
            this.LogInfo("----------[MEW_BACKGROUND] ResetSettings----------");
            List<Task> tasks = new List<Task>();
            foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
            {
                var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(item);
                SettingDataInfo settings = MonitorStorageHelper.GetProfileValue<SettingDataInfo>("Settings", "DisplayInfo", id);
                tasks.Add(MewSettingsControlHelper.SetSettingsDataInfo(settings, item));
            }
            Task.WaitAll(tasks.ToArray());
        }

        private void ResetLighting()
        {
            this.LogInfo("----------[MEW_BACKGROUND] ResetLighting----------");
            // Only the Ambient and Bottom zones are written. Each device gets two tasks per zone
            // plus one apply-all task, so two devices give 2 × (2 × 2 + 1) = 10 tasks.
            List<Task> tasks = new List<Task>();
            foreach (IntPtr item in AccessoryDisplayHelper.Instance.ConnectedMew)
            {
                var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(item);
                foreach (LightingZone index in Enum.GetValues(typeof(LightingZone)))
                {
                    if (index == LightingZone.Ambient || index == LightingZone.Bottom)
                    {
                        // These key names must match the ones written in
                        // WriteLightingDefaultToStorage: Ambient maps to
                        // "LightingInfoAmbient"/"BrightnessAmbient" and Bottom to the "...Bottom"
                        // pair.
                        string nameLightingData = index == LightingZone.Ambient ? "LightingInfoAmbient" : "LightingInfoBottom";
                        string nameBrightnessLevel = index == LightingZone.Ambient ? "BrightnessAmbient" : "BrightnessBottom";

                        var lightingData = MonitorStorageHelper.GetProfileValue<AccessoryMonitorLightingInfo>("Lighting", nameLightingData, id);
                        var brightnessLevel = MonitorStorageHelper.GetProfileValue<BrightnessLevel>("Lighting", nameBrightnessLevel, id);

                        tasks.Add(MonitorVCPConfiguration.SetMonitorLightingInfo(lightingData, index, DisplayProductEnum.HP_OMEN_32s, item, MewBackgroundConst.CommandDelayTime));
                        // The stored BrightnessLevel value is sent as its raw numeric value.
                        tasks.Add(MonitorVCPConfiguration.SetLEDBrightnessLevel((uint)brightnessLevel, index, item, MewBackgroundConst.CommandDelayTime));
                    }
                }
                var isApplyAll = MonitorStorageHelper.GetProfileValue<bool>("Lighting", "ApplyAllZones", id);
                // The stored apply-all flag is always sent with the Ambient zone.
                tasks.Add(MonitorVCPConfiguration.LightingApplyAllZone(LightingZone.Ambient, isApplyAll, item, MewBackgroundConst.CommandDelayTime));
            }
            Task.WaitAll(tasks.ToArray());
        }

        private void SendBlockMessage(string needBlock, bool onlyLighting = false)
        {
            // needBlock is bool.TrueString or bool.FalseString ("True"/"False"). Each send is
            // fire-and-forget, with a new client per pipe.
            PerseusRevMsg sendmsg = new PerseusRevMsg { SendParameter = needBlock };
            if (onlyLighting)
            {
                _pipeClient = new PipeClientV2("IXVEVO.Omen.Background.MewLighting");
                _ = _pipeClient.SendMsgAsync(sendmsg);
                return;
            }
            foreach (var pipeName in _pipeNameList)
            {
                _pipeClient = new PipeClientV2(pipeName);
                _ = _pipeClient.SendMsgAsync(sendmsg);
            }
        }


        private void ReceiveMessage(object msg)
        {
            // Expects a PerseusRevMsg whose SendParameter holds DynamicCrosshairData. A null
            // payload is ignored.
            PerseusRevMsg pipeMsg = (PerseusRevMsg)msg;
            DynamicCrosshairData data = (DynamicCrosshairData)pipeMsg.SendParameter;
            if (data == null)
            {
                return;
            }

            // Looks up the handle whose entry in DisplayLookUpTable has the requested display name
            // and uses the first match as the target device.
            var displayNameKey = AccessoryDisplayHelper.Instance.DisplayLookUpTable.Where(pair => pair.Value == data.DisplayName).First();
            MewOverlayControlHelper.MewSetDynamicCrosshair(data.Enable, displayNameKey.Key);
        }
        /// <summary>
        /// Called back by LightStudioHelper. When IsLightStudioItem is false, it reapplies stored
        /// lighting synchronously, outside _profileLocker, with the block/unblock sent to the
        /// lighting pipe only.
        /// </summary>
        private void BackFromOLSBGCallback()
        {
            if (!this._lightStudioHelper.IsLightStudioItem)
            {
                if (OmenSessionHelper.IsOmenUiRunning)
                {
                    SendBlockMessage(bool.TrueString, true);
                }
                this.ResetLighting();
                if (OmenSessionHelper.IsOmenUiRunning)
                {
                    SendBlockMessage(bool.FalseString, true);
                }
            }
        }

        private void ExecuteOSDSync(IntPtr handle, string profileID)
        {
            // The four saves run in order: lighting, picture, overlay, settings. A failure skips
            // the remaining saves for this handle, is logged at info level, and Initial moves on
            // to the next device.
            try
            {
                _mewOSDSyncHelper.SavePhysicalLightingData(handle, profileID);
                _mewOSDSyncHelper.SavePhysicalPictureData(handle, profileID);
                _mewOSDSyncHelper.SavePhysicalOverlayData(handle, profileID);
                _mewOSDSyncHelper.SavePhysicalSettingsData(handle, profileID);
            }
            catch (Exception ex)
            {
                this.LogInfo("[MEW_BACKGROUND] ExecuteOSDSync");
                this.LogInfo(ex.ToString());
            }
            
        }

        /// <summary>
        /// Each writer checks for a marker key and writes only when that key is absent. Repeated
        /// calls on every profile change therefore leave stored user values as they are.
        /// </summary>
        private void WriteDefaultDataToStorage(IntPtr handle)
        {
            WritePictureDefaultToStorage(handle);
            WriteSettingsDefaultToStorage(handle);
            WriteOverlayDefaultToStorage(handle);
            WriteLightingDefaultToStorage(handle);
        }

        private void WritePictureDefaultToStorage(IntPtr handle)
        {
            var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);
            // PictureMode is the marker for the picture group. When it is missing, EnhanceLevel is
            // written alongside it with HPEnhanceLevel.Two.
            if (!MonitorStorageHelper.CheckKeyExist("Picture", "PictureMode", id))
            {
                // The default picture mode comes from GetDefaultPicture, called with this device's
                // handle and the product's picture code.
                var pictureMode = MonitorVCPConfiguration.GetDefaultPicture(
                    DisplayProductEnum.HP_OMEN_32s,
                    AccessoryMonitorDefaultConfigHelper.GetPictureCode(DisplayProductEnum.HP_OMEN_32s),
                    handle);
                MonitorStorageHelper.SetProfileValue("Picture", "PictureMode", pictureMode, id);
                MonitorStorageHelper.SetProfileValue("Picture", "EnhanceLevel", HPEnhanceLevel.Two, id);
            }
        }

        private void WriteSettingsDefaultToStorage(IntPtr handle)
        {
            var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);
            // The whole settings object is written as one value, seeded from the product's default
            // configuration.
            if (!MonitorStorageHelper.CheckKeyExist("Settings", "DisplayInfo", id))
            {
                MonitorStorageHelper.SetProfileValue(
                    "Settings",
                    "DisplayInfo",
                    AccessoryMonitorDefaultConfigHelper.SettingsDefaultConfiguration(DisplayProductEnum.HP_OMEN_32s),
                    id);
            }
        }

        private void WriteOverlayDefaultToStorage(IntPtr handle)
        {
            var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);
            // Uses the same key and default as the seeding in DisplaySettingsChanged, so both
            // paths store the same overlay defaults.
            if (!MonitorStorageHelper.CheckKeyExist("Overlay", "DisplayInfo", id))
            {
                MonitorStorageHelper.SetProfileValue(
                    "Overlay",
                    "DisplayInfo",
                    AccessoryMonitorDefaultConfigHelper.OverlayDefaultConfiguration(DisplayProductEnum.HP_OMEN_32s),
                    id);
            }
        }


        private void WriteLightingDefaultToStorage(IntPtr handle)
        {
            var id = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);
            // BrightnessAmbient alone is the marker for the lighting group. If it exists, none of
            // the other lighting keys below are written, even when some are missing.
            if (!MonitorStorageHelper.CheckKeyExist("Lighting", "BrightnessAmbient", id))
            {
                // Both zones start from the Static entry of the default lighting configuration at
                // level4 brightness, with apply-all off.
                MonitorStorageHelper.SetProfileValue(
                    "Lighting",
                    "LightingInfoAmbient",
                    AccessoryMonitorDefaultConfigHelper.LightingDefaultConfiguration(DisplayProductEnum.HP_OMEN_32s)[LightingMode.Static],
                    id);
                MonitorStorageHelper.SetProfileValue(
                    "Lighting",
                    "BrightnessAmbient",
                    BrightnessLevel.level4,
                    id);

                MonitorStorageHelper.SetProfileValue(
                    "Lighting",
                    "LightingInfoBottom",
                    AccessoryMonitorDefaultConfigHelper.LightingDefaultConfiguration(DisplayProductEnum.HP_OMEN_32s)[LightingMode.Static],
                    id);
                MonitorStorageHelper.SetProfileValue(
                    "Lighting",
                    "BrightnessBottom",
                    BrightnessLevel.level4,
                    id);

                MonitorStorageHelper.SetProfileValue(
                    "Lighting",
                    "ApplyAllZones",
                    false,
                    id);

                // Stores a last-static-colour entry per zone, named by the LastStaticColor
                // constant followed by the zone name (for example ending in "Ambient"), using the
                // colour's ToString text.
                foreach (LightingZone index in Enum.GetValues(typeof(LightingZone)))
                {
                    if (index == LightingZone.Ambient || index == LightingZone.Bottom)
                    {
                        var data = AccessoryMonitorDefaultConfigHelper.LightingDefaultConfiguration(DisplayProductEnum.HP_OMEN_32s)[LightingMode.Static];
                        // The entry is written only when the Static default entry reports Static
                        // mode; its Data is then read as ColorDataInfo.
                        if (data.Mode == LightingMode.Static)
                        {
                            MonitorStorageHelper.SetRegistryValue($"{Constants.KeyName.LastStaticColor}{index}", (data.Data as ColorDataInfo).GetColor().ToString(), id);
                        }
                    }
                }
            }
        }

    }
}
