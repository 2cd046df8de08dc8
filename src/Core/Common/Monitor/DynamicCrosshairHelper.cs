/*
 * Runs a background loop that samples the screen around one display's crosshair, picks the preset
 * colour farthest from that average and writes it over DDC/CI through MonitorVCPConfiguration.
 * Each pass first reads the crosshair colour register back. Once the loop has written a value, a
 * different reading counts as a change made on the monitor: the loop cancels itself and hands the
 * raw reading to the callback. Stop and that path share one token source that is never reset, so
 * after either one a later Run exits at its first check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.Omen.Core.Common.MonitorController;
using IXVEVO.Omen.Core.Model.Device.Models.AccessoryDisplay;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace IXVEVO.Omen.Core.Common.Monitor
{
    /// <summary>
    /// Keeps the crosshair of one display in the colour of the list that contrasts most with the screen under it,
    /// until stopped or until the user picks a colour on the monitor's OSD.
    /// </summary>
    public class DynamicCrosshairHelper
    {
        /// <summary>
        /// Milliseconds between loop passes.
        /// </summary>
        private const int Interval = 200;
        /// <summary>
        /// Side in pixels of the sampled square, so 16 x 16 = 256 pixels are averaged.
        /// </summary>
        private const int SampleSize = 16;
        private readonly DisplayProductEnum _product;
        private readonly IntPtr _handle;
        /// <summary>
        /// Receives the raw register value, which still includes CrosshairColorBase, not a list
        /// index.
        /// </summary>
        private readonly Action<uint> _osdOpenEvent;
        private readonly CancellationTokenSource _tokenSource = new CancellationTokenSource();

        public DynamicCrosshairHelper(DisplayProductEnum product, IntPtr handle, Action<uint> osdOpenEvent)
        {
            _product = product;
            _handle = handle;
            _osdOpenEvent = osdOpenEvent;
        }

        public IntPtr GetHandle()
        {
            return _handle;
        }

        public void Stop()
        {
            _tokenSource.Cancel();
        }

        public void Run()
        {
            var token = _tokenSource.Token;
            Task.Run(async () =>
            {
                var colorList = AccessoryMonitorDefaultConfigHelper.CrosshairColorList(_product);
                // Null until the first write, so the change check waits until the helper has set a
                // colour itself.
                uint? written = null;
                while (!token.IsCancellationRequested)
                {
                    var reported = DdcCi.GetVcp(_handle, MonitorVCPConfiguration.Vcp.CrosshairColor);
                    // A null reading, where the monitor gave no value, never counts as a change on
                    // the monitor.
                    if (written != null && reported != null && reported != written)
                    {
                        Stop();
                        _osdOpenEvent(reported.Value);
                        return;
                    }
                    var index = ContrastingColorIndex(colorList, ScreenColor());
                    // The same sum SetCrosshairColor writes, since the preset string passes
                    // through ColorConverter and ColorIndex back to the same index; a later
                    // read-back therefore equals written unless the monitor changed it.
                    var value = MonitorVCPConfiguration.CrosshairColorBase + (uint)index;
                    // No write while the chosen colour is unchanged; the token check keeps a write
                    // from following a Stop made during the sample.
                    if (value != written && !token.IsCancellationRequested)
                    {
                        written = value;
                        await MonitorVCPConfiguration.SetCrosshairColor(colorList, (Color)ColorConverter.ConvertFromString(colorList[index]), _handle);
                    }
                    await Task.Delay(Interval);
                }
            });
        }

        /// <summary>
        /// The index of the list's colour farthest from the given one.
        /// </summary>
        internal static int ContrastingColorIndex(List<string> colorList, Color color)
        {
            // Squared RGB distance. Presets (255,255,255) and (0,0,0) against an average of
            // (200,200,200) give 3·55² = 9075 and 3·200² = 120000, so index 1 wins.
            var distances = colorList.Select(c => (Color)ColorConverter.ConvertFromString(c))
                .Select(c => Math.Pow(c.R - color.R, 2) + Math.Pow(c.G - color.G, 2) + Math.Pow(c.B - color.B, 2)).ToList();
            // IndexOf returns the first of equal maxima; an empty list makes Max throw
            // InvalidOperationException.
            return distances.IndexOf(distances.Max());
        }

        /// <summary>
        /// The average colour of a small square of the screen at the crosshair's position on this display.
        /// </summary>
        private Color ScreenColor()
        {
            var bounds = AccessoryDisplayHelper.Instance.GetDisplayBounds(_handle);
            // Crosshair registers are added to the display's origin as pixel offsets. When they
            // can't be read the centre is used: bounds at X 1920 with width 2560 give x = 1920 +
            // 1280 = 3200.
            var x = bounds.X + (int)(MonitorVCPConfiguration.GetCrosshairPositionX(_handle) ?? (uint)bounds.Width / 2);
            var y = bounds.Y + (int)(MonitorVCPConfiguration.GetCrosshairPositionY(_handle) ?? (uint)bounds.Height / 2);
            using (var bitmap = new Bitmap(SampleSize, SampleSize))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // Copies the square centred on (x, y), so x 3200 starts the copy at 3192.
                    graphics.CopyFromScreen(x - SampleSize / 2, y - SampleSize / 2, 0, 0, bitmap.Size);
                }
                var pixels = Enumerable.Range(0, SampleSize * SampleSize).Select(i => bitmap.GetPixel(i % SampleSize, i / SampleSize)).ToList();
                // Averages each channel over the 256 pixels and truncates to a byte; alpha is
                // fixed at opaque.
                return Color.FromArgb(0xFF, (byte)pixels.Average(p => p.R), (byte)pixels.Average(p => p.G), (byte)pixels.Average(p => p.B));
            }
        }
    }
}
