using System;
using System.Windows.Forms;

namespace Tiger
{
    /// <summary>
    /// Tells the main form when the instrument is plugged in or pulled out. Windows sends the
    /// form WM_DEVICECHANGE, which the form passes to WndProc; Mono sends no such message, so the
    /// instrument is also pinged every 2 seconds on the UI thread. Either way the instrument is
    /// pinged, and an event is raised only when its presence changes.
    /// </summary>
    public class DeviceDetector
    {
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        public event DriveDetectorEventHandler DeviceArrived;
        public event DriveDetectorEventHandler DeviceRemoved;

        private bool _present;
        private Timer _timer;

        /// <summary>
        /// Starts from the instrument's presence now, so a device the form has already handled is
        /// not reported again.
        /// </summary>
        public DeviceDetector(Control control)
        {
            _present = Instrument.Ping() >= 0;

            _timer = new Timer();
            _timer.Interval = 2000;
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();
            control.Disposed += new EventHandler(control_Disposed);
        }

        public void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                int eventType = m.WParam.ToInt32();
                if (eventType == DBT_DEVICEARRIVAL || eventType == DBT_DEVICEREMOVECOMPLETE)
                {
                    CheckDevice();
                }
            }
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            CheckDevice();
        }

        void control_Disposed(object sender, EventArgs e)
        {
            _timer.Dispose();
        }

        /// <summary>
        /// Pings only while no instrument command runs, since the ping would talk to the
        /// instrument in the middle of it; the next tick checks again.
        /// </summary>
        private void CheckDevice()
        {
            if (Global.MyInstrument.CommandRunning)
                return;

            bool present = Instrument.Ping() >= 0;
            if (present == _present)
                return;

            _present = present;
            if (present)
            {
                if (DeviceArrived != null) DeviceArrived(this, new DriveDetectorEventArgs());
            }
            else
            {
                if (DeviceRemoved != null) DeviceRemoved(this, new DriveDetectorEventArgs());
            }
        }
    }
}
