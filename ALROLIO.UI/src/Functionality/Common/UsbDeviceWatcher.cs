/*
 * Tracks whether the USB dongle is plugged in and reports the version that IVersionStrategy
 * expects. It re-checks on device-change messages received by an attached window and raises
 * StateChanged only when the state actually changes. Attach needs the window's HwndSource to exist
 * already. Otherwise the 'as' cast yields null and AddHook throws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using ALROLIO.HW;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Common
{
    public sealed class UsbDeviceWatcher
    {
        /// <summary>
        /// These are the standard Win32 device-change message and event codes.
        /// </summary>
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        const int DBT_DEVNODES_CHANGED = 0x0007;

        static readonly int[] _deviceChangeParams =
        {
            DBT_DEVICEARRIVAL,
            DBT_DEVICEREMOVECOMPLETE,
            DBT_DEVNODES_CHANGED
        };

        readonly IVersionStrategy _versionStrategy;
        readonly IHardwareEntry _hardwareEntry;
        
        public UsbDeviceWatcher(IVersionStrategy versionStrategy, IHardwareEntry hardwareEntry)
        {
            _versionStrategy = versionStrategy;
            _hardwareEntry = hardwareEntry;
        }

        public UsbState State { get; private set; }

        public event EventHandler StateChanged;

        public void UpdateUsbState()
        {
            // The adapters are reloaded before each check so that the result reflects the hardware
            // that is currently present.
            _hardwareEntry.LoadAdapters();
            var newState = CheckUsbState();
            // State starts at UsbState's default value, so the first update raises StateChanged
            // only when its result differs from that default.
            if (State != newState)
            {
                State = newState;

                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        UsbState CheckUsbState()
        {
            try
            {
                if (!_hardwareEntry.IsUsbDonglePlugged())
                    return UsbState.ProgstationNotDetected;

                var usbVersion = _hardwareEntry.GetCurrentVersionFromUsb();
                return usbVersion == _versionStrategy.CurrentVersion
                           ? UsbState.Ok
                           : UsbState.WrongProgstation;
            }
            catch
            {
                return UsbState.ProgstationNotDetected;
            }
        }

        public void Attach(Window window)
        {
            (PresentationSource.FromVisual(window) as HwndSource)
                .AddHook(WndProc);
        }

        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Other device-change event codes are ignored.
            if (msg == WM_DEVICECHANGE && _deviceChangeParams.Contains(wParam.ToInt32()))
                UpdateUsbState();
            // Returning zero and leaving handled false lets the window process the message
            // normally as well.
            return IntPtr.Zero;
        }
    }
}
