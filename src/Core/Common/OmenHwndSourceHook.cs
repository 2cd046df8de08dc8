/*
 * Singleton whose WndProc has the HwndSourceHook signature; a WM_DEVICECHANGE message with
 * DBT_DEVNODES_CHANGED becomes one DevNodeAccessory event for the registered actions.
 */
using System;
using IXVEVO.Omen.Core.Common.MessageHook.Enums;

namespace IXVEVO.Omen.Core.Common
{
    /// <summary>
    /// The window hook (WPF's HwndSourceHook) that the Windows host attaches: hands device changes to the registered actions.
    /// </summary>
    public class OmenHwndSourceHook
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVNODES_CHANGED = 0x0007;
        private Action<DeviceChangeEventObject> _deviceChanged;

        public static OmenHwndSourceHook Instance { get; } = new OmenHwndSourceHook();

        public void RegisterDeviceChangeEvent(Action<DeviceChangeEventObject> action)
        {
            // Actions pile up in a multicast delegate: one added twice runs twice, and none are
            // ever removed.
            _deviceChanged += action;
        }

        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE && wParam.ToInt32() == DBT_DEVNODES_CHANGED)
            {
                _deviceChanged?.Invoke(new DeviceChangeEventObject { Type = DeviceType.DevNodeAccessory });
            }
            // Returns zero and leaves handled false, so the message still reaches the other hooks
            // and default handling.
            return IntPtr.Zero;
        }
    }
}
