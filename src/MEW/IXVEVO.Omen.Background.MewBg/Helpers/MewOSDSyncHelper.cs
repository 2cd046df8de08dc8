/*
 * Copies the values a monitor currently reports for picture, settings, overlay and lighting into a
 * stored profile, so the profile matches changes made on the monitor itself. Each Save method
 * builds the storage root from "Mew" plus the monitor's serial number. It returns at once if the
 * profile lacks its gating key, so no new keys are created. It then reads each value from the
 * monitor and overwrites only the fields whose read returned non-null, so stored values remain for
 * any failed read. Settings and overlay load the stored object, patch it and save it once; picture
 * and lighting write key by key. The virtual wrappers let a subclass replace storage access and
 * several monitor reads.
 */
using IXVEVO.Omen.Core.Common.Monitor;
using IXVEVO.Omen.Core.Model.DataStructure;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor;
using IXVEVO.Omen.Core.Model.DataStructure.AccessoryMonitor.Enums;
using IXVEVO.Omen.Core.Model.DataStructure.Enums;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using IXVEVO.Omen.Core.UI.Common.Enums.AccessoryLighting;
using IXVEVO.Omen.Features.Services.Profiles.Common.Storage.Monitor;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace IXVEVO.Omen.Background.MewBg
{
    public class MewOSDSyncHelper
    {
		#region Sync
		public void SavePhysicalPictureData(IntPtr handle, string profileID)
		{
			// The storage root is "Mew" followed by the serial number, so a monitor with serial X
			// is stored under "MewX", and every key below is scoped to that one monitor.
			var rootID = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);

			// Only the PictureMode key is checked, but EnhanceLevel is written as well once this
			// passes.
			if (!CheckProfileKeyExist(profileID, Constants.Subkey.Picture, Constants.Key.Picture.PictureMode, rootID))
				return;

			// Each value is written on its own, so a failed picture-mode read does not prevent the
			// enhance level from being saved.
			var pictureData = MonitorVCPConfiguration.GetPictureData(AccessoryMonitorDefaultConfigHelper.GetPictureCode(DisplayProductEnum.Mew), handle);
			if (pictureData != null)
				MonitorStorageHelper.SetValueByProfileId(Constants.Subkey.Picture,
					Constants.Key.Picture.PictureMode, pictureData.Value, rootID, profileID);

			var enhanceLevelData = MonitorVCPConfiguration.GetHPEnhanceLevelData(handle);
			if (enhanceLevelData != null)
				MonitorStorageHelper.SetValueByProfileId(Constants.Subkey.Picture,
					Constants.Key.Picture.EnhanceLevel, enhanceLevelData.Value, rootID, profileID);
		}

		public void SavePhysicalSettingsData(IntPtr handle, string profileID)
		{
			var rootID = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);

			if (!CheckProfileKeyExist(profileID, Constants.Subkey.Settings, Constants.Key.Settings.DisplayInfo, rootID))
				return;

			// Starting from the stored object keeps every field that is not read back, and any
			// field whose read fails below.
			var data = GetProfileValueById<SettingDataInfo>(profileID, Constants.Subkey.Settings, Constants.Key.Settings.DisplayInfo, rootID);

			var brightnessValue = MonitorVCPConfiguration.GetBrightness(handle);
			if (brightnessValue != null)
				data.DisplayBrightness = brightnessValue.Value;

			var contrastValue = MonitorVCPConfiguration.GetContrast(handle);
			if (contrastValue != null)
				data.DisplayContrast = contrastValue.Value;

			var shadowVisionStatus = MonitorVCPConfiguration.GetShadowVision(handle);
			if (shadowVisionStatus != null)
				data.ShadowBoostingStatus = shadowVisionStatus.Value;

			var edgePrecisionStatus = MonitorVCPConfiguration.GetEdgePrecision(handle);
			if (edgePrecisionStatus != null)
				data.EdgeEnhancementStatus = edgePrecisionStatus.Value;

			var responseTimeValue = MonitorVCPConfiguration.GetResponseTime(handle);
			if (responseTimeValue != null)
				data.ResponseTime = responseTimeValue.Value;

			var mprtValue = MonitorVCPConfiguration.GetMPRT(handle);
			if (mprtValue != null)
				data.MPRTValue = mprtValue.Value;

			// One write at the end stores all the patched fields together.
			MonitorStorageHelper.SetValueByProfileId(Constants.Subkey.Settings,
				Constants.Key.Settings.DisplayInfo, data, rootID, profileID);
		}

		public void SavePhysicalOverlayData(IntPtr handle, string profileID)
		{
			var rootID = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);

			if (!CheckProfileKeyExist(profileID, Constants.Subkey.Overlay, Constants.Key.Overlay.DisplayInfo, rootID))
				return;

			var data = GetProfileValueById<OverlayDataInfo>(profileID, Constants.Subkey.Overlay, Constants.Key.Overlay.DisplayInfo, rootID);

			var crosshairStatus = MonitorVCPConfiguration.GetCrosshairStatus(handle);
			if (crosshairStatus != null)
				data.CrosshairOverlayStatus = crosshairStatus.Value;

			// The stored style table is passed in, and the result replaces it only when the read
			// succeeds.
			var crosshairStyle = MonitorVCPConfiguration.GetCrosshairStyle(data.CrosshairStyleTable, handle);
			if (crosshairStyle != null)
				data.CrosshairStyleTable = crosshairStyle;

			// Item1 is the color and Item2 the dynamic-crosshair flag. The flag is stored whenever
			// the tuple exists, even when the color could not be resolved.
			var crosshairColor = GetMonitorCrosshairColor(handle, AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew));
			if (crosshairColor != null)
			{
				data.DynamicCrosshairEnable = crosshairColor.Item2;
				if (crosshairColor.Item1 != null)
					data.CrosshairColor = crosshairColor.Item1.Value;
			}

			var positionXValue = MonitorVCPConfiguration.GetCrosshairPositionX(handle);
			if (positionXValue != null)
				data.Position_X = positionXValue.Value;

			var positionYValue = MonitorVCPConfiguration.GetCrosshairPositionY(handle);
			if (positionYValue != null)
				data.Position_Y = positionYValue.Value;

			var fpsCounterStatus = GetMonitorFPSCounterStatus(handle);
			if (fpsCounterStatus != null)
				data.FpsCounterStatus = fpsCounterStatus.Value;

			var fpsCounterColor = MonitorVCPConfiguration.GetFPSCounterColor(AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew), handle);
			if (fpsCounterColor != null)
				data.FrameRateCounterColor = fpsCounterColor.Value;

			var fpsCounterLocationValue = MonitorVCPConfiguration.GetFPSCounterLocation(handle);
			if (fpsCounterLocationValue != null)
				data.FpsCounterLocation = fpsCounterLocationValue.Value;

			// The FPS counter and the timer are kept exclusive in the profile. With the counter
			// on, the timer is forced off. A timer type of OFF also turns it off. Any other type
			// turns the timer on only if the counter is off, but the type is always recorded.
			// Example: if the counter is On and the monitor reports a running timer type,
			// TimerStatus stays Off and TimerType is updated.
			if (data.FpsCounterStatus == OnOffSwitch.On)
				data.TimerStatus = OnOffSwitch.Off;

			var timerTypeValue = GetMonitorTimerType(handle);
			if (timerTypeValue != null)
			{
				if (timerTypeValue.Value == TimerType.OFF)
					data.TimerStatus = OnOffSwitch.Off;
				else
				{
					if (data.FpsCounterStatus != OnOffSwitch.On)
						data.TimerStatus = OnOffSwitch.On;
					data.TimerType = timerTypeValue.Value;
				}
			}

			var timerColor = MonitorVCPConfiguration.GetTimerColor(AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew), handle);
			if (timerColor != null)
				data.TimerColor = timerColor.Value;

			var timerMessageIndex = MonitorVCPConfiguration.GetTimerMessage(handle);
			if (timerMessageIndex != null)
				data.TimerMessageIndex = timerMessageIndex.Value;

			var timerMinute = MonitorVCPConfiguration.GetTimerMinute(handle);
			if (timerMinute != null)
				data.TimerMinute = timerMinute.Value;

			MonitorStorageHelper.SetValueByProfileId(Constants.Subkey.Overlay,
				Constants.Key.Overlay.DisplayInfo, data, rootID, profileID);
		}

		public void SavePhysicalLightingData(IntPtr handle, string profileID)
		{
			var rootID = "Mew" + AccessoryDisplayHelper.Instance.GetSerialNumber(handle);

			// The whole lighting sync is gated on the ambient brightness key alone.
			if (!CheckProfileKeyExist(profileID, Constants.Subkey.Lighting, Constants.Key.Lighting.BrightnessAmbient, rootID))
				return;

			// Every enum value is visited, but only Ambient1 and Ambient2 are handled. Ambient1
			// uses the Ambient keys and Ambient2 uses the Bottom keys.
			foreach (LightingZone zone in Enum.GetValues(typeof(LightingZone)))
			{
				if (zone == LightingZone.Ambient1 || zone == LightingZone.Ambient2)
				{
					var infoKey = zone == LightingZone.Ambient1 ? Constants.Key.Lighting.LightingInfoAmbient : Constants.Key.Lighting.LightingInfoBottom;
					var brightnessKey = zone == LightingZone.Ambient1 ? Constants.Key.Lighting.BrightnessAmbient : Constants.Key.Lighting.BrightnessBottom;

					var lightingInfo = GetProfileValueById<AccessoryMonitorLightingInfo>(profileID, Constants.Subkey.Lighting, infoKey, rootID);
					var mode = GetMonitorLightingMode(handle, zone);
					var lightingStaticColor = GetMonitorLightingStaticColor(handle, zone, AccessoryMonitorDefaultConfigHelper.CrosshairColorList(DisplayProductEnum.Mew));

					// Lighting info is rewritten only when both the mode and the static-color
					// reads succeed. Brightness below is handled on its own either way.
					if (mode != null && lightingStaticColor != null)
					{
						// The product default for the reported mode is cloned, so the shared
						// default is never mutated.
						var data = (AccessoryMonitorLightingInfo)AccessoryMonitorDefaultConfigHelper.LightingDefaultConfiguration(DisplayProductEnum.Mew)[mode.Item1].Clone();
						if (mode.Item1 == LightingMode.Color)
						{
							data.Broadcaster = Broadcaster.Other;
							// If the stored profile is already in Color mode, its color data is
							// cloned in and replaces the default data. This keeps fields the
							// monitor does not report.
							if(lightingInfo.Mode == LightingMode.Color)
							{
								data.Data = (lightingInfo.Data as ColorDataInfo).Clone();
							}

							((ColorDataInfo)data.Data).IsCustomColor = lightingStaticColor.Item1;
							// In the color tuple, Item1 is the custom flag, Item2 the preset color
							// and Item3 the custom color. CustomColor is updated whenever Item3 is
							// present, and ColorInfo takes Item3 when the flag is set, otherwise
							// Item2.
							if (lightingStaticColor.Item3 != null)
							{
								((ColorDataInfo)data.Data).CustomColor = lightingStaticColor.Item3.Value;
							}

							if(lightingStaticColor.Item1)
                            {
								if (lightingStaticColor.Item3 != null)
								{
									((ColorDataInfo)data.Data).ColorInfo = lightingStaticColor.Item3.Value;
								}
							}

							if(!lightingStaticColor.Item1)
							{
								if (lightingStaticColor.Item2 != null)
								{
									((ColorDataInfo)data.Data).ColorInfo = lightingStaticColor.Item2.Value;
								}
							}
						}
						else if (mode.Item1 == LightingMode.Animation)
						{
							data.Broadcaster = Broadcaster.Other;
							// Stored animation data is kept only when the profile was already
							// animated. The effect comes from the mode read, and speed is read
							// only for Breathing and RandomColor.
							if (lightingInfo.Mode == LightingMode.Animation)
							{
								data.Data = (lightingInfo.Data as AnimationInfo).Clone();
							}
							((AnimationInfo)data.Data).Effect = mode.Item2;

							if (mode.Item2 == AnimationEffect.Breathing)
							{
								var speedValue = MonitorVCPConfiguration.GetBreathingSpeed(zone, handle);
								if (speedValue != null)
									((AnimationInfo)data.Data).Speed = speedValue.Value;
							}
							else if (mode.Item2 == AnimationEffect.RandomColor)
							{
								var speedValue = MonitorVCPConfiguration.GetRandomColorSpeed(zone, handle);
								if (speedValue != null)
									((AnimationInfo)data.Data).Speed = speedValue.Value;
							}
						}

						MonitorStorageHelper.SetValueByProfileId(Constants.Subkey.Lighting,
							infoKey, data, rootID, profileID);
						// The preset color is also saved outside the profile, under
						// LastStaticColor joined with the zone name, for example
						// LastStaticColorAmbient1.
						MonitorStorageHelper.SetRegistryValue(string.Format("{0}{1}", Constants.KeyName.LastStaticColor, zone), lightingStaticColor.Item2.ToString(), rootID);
					}

					var brightness = GetMonitorLightingBrightness(handle, zone);
					if (brightness != null)
					{
						BrightnessLevel? setlevel = null;
						// The raw brightness is mapped to four bands: 0–3 LOW, 4–5 MEDIUM, 6–8
						// HIGH and 9 and above VERYHIGH. For example, a reading of 7 becomes HIGH.
						// Because the value is unsigned, every non-null reading lands in a band.
						if (brightness >= 0 && brightness <= 3)
						{
							setlevel = BrightnessLevel.LOW;
						}
						else if (brightness >= 4 && brightness <= 5)
						{
							setlevel = BrightnessLevel.MEDIUM;
						}
						else if (brightness >= 6 && brightness <= 8)
						{
							setlevel = BrightnessLevel.HIGH;
						}
						else if (brightness >= 9)
						{
							setlevel = BrightnessLevel.VERYHIGH;
						}

						if (setlevel != null)
							MonitorStorageHelper.SetValueByProfileId(Constants.Subkey.Lighting,
								brightnessKey, setlevel.Value, rootID, profileID);
					}
				}
			}

			// The apply-all flag is read from Ambient1 only, and it is stored whether or not the
			// per-zone reads succeeded.
			var applyLighting = MonitorVCPConfiguration.GetApplyAllZonesStatus(LightingZone.Ambient1, handle);
			if (applyLighting != null)
				MonitorStorageHelper.SetValueByProfileId(Constants.Subkey.Lighting,
					Constants.Key.Lighting.ApplyAllZones, applyLighting.Value, rootID, profileID);
		}

		public virtual Boolean CheckProfileKeyExist(string profileID, string subKey, string key, string rootName)
		{
			return MonitorStorageHelper.CheckKeyExistByProfileId(profileID, subKey, key, rootName);
		}

		/// <summary>
		/// defaultData is passed straight to storage and is returned when no value is found there.
		/// </summary>
		public virtual T GetProfileValueById<T>(string profileID, string subKey, string key, string rootName, Object defaultData = null)
		{
			return MonitorStorageHelper.GetProfileValueByProfileId<T>(profileID, subKey, key, rootName, defaultData);
		}

		public virtual Tuple<LightingMode, AnimationEffect> GetMonitorLightingMode(IntPtr handle, LightingZone zone)
		{
			return MonitorVCPConfiguration.GetLightingMode(zone, handle);
		}

		/// <summary>
		/// Returns the tuple used above: a custom flag, a preset color from colorList and a custom
		/// color. Either color may be null.
		/// </summary>
		public virtual Tuple<Boolean, Color?, Color?> GetMonitorLightingStaticColor(IntPtr handle, LightingZone zone, List<String> colorList)
		{
			return MonitorVCPConfiguration.GetLedStaticColor(zone, colorList, handle);
		}

		public virtual UInt32? GetMonitorLightingBrightness(IntPtr handle, LightingZone zone)
		{
			return MonitorVCPConfiguration.GetLedBrightness(zone, handle);
		}

		public virtual Tuple<Color?, Boolean> GetMonitorCrosshairColor(IntPtr handle, List<String> colorList)
		{
			return MonitorVCPConfiguration.GetCrosshairColor(colorList, handle);
		}

		public virtual TimerType? GetMonitorTimerType(IntPtr handle)
		{
			return MonitorVCPConfiguration.GetTimerType(handle);
		}

		public virtual OnOffSwitch? GetMonitorFPSCounterStatus(IntPtr handle)
		{
			return MonitorVCPConfiguration.GetFPSCounterStatus(handle);
		}
		#endregion
	}
}
