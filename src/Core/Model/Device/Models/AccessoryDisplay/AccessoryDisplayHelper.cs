/*
 * Filters and maps the DdcCi monitor list by handle: finding Mew models, naming displays, and
 * reading serial numbers and bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using IXVEVO.Omen.Core.Common.MonitorController;

namespace IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay
{
    /// <summary>
    /// The connected monitors as DDC/CI reports them, enumerated on each read.
    /// </summary>
    public class AccessoryDisplayHelper
    {
        public static AccessoryDisplayHelper Instance { get; } = new AccessoryDisplayHelper();

        /// <summary>
        /// Keeps handles whose capabilities contain "model(OMEN Mew)"; a null capabilities string
        /// makes the comparison false, so that monitor is skipped.
        /// </summary>
        public List<IntPtr> ConnectedMew => DdcCi.PhysicalMonitors().Select(m => m.Handle)
            .Where(handle => DdcCi.GetCapabilities(handle)?.Contains("model(OMEN Mew)") == true).ToList();

        public Dictionary<IntPtr, string> DisplayLookUpTable => DdcCi.PhysicalMonitors().ToDictionary(m => m.Handle, m => m.DisplayName);

        public string GetSerialNumber(IntPtr handle)
        {
            // Returns the text inside the first serial(...) group, e.g. "serial(ABC12)" gives
            // "ABC12"; with no match or null capabilities the result is empty.
            return Regex.Match(DdcCi.GetCapabilities(handle) ?? "", @"serial\(([^)]*)\)").Groups[1].Value;
        }

        public Rectangle GetDisplayBounds(IntPtr handle)
        {
            // First throws InvalidOperationException when no current monitor has this handle.
            return DdcCi.PhysicalMonitors().First(m => m.Handle == handle).Bounds;
        }
    }
}
