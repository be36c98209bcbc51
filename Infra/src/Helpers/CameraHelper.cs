/*
 * Keeps one VideoCaptureDevice per DirectShow video input, keyed by device name and built once in
 * the static constructor at its largest resolution. Callers start a device with InitDevice, take
 * frames through one of the CaptureFrame overloads and stop it with StopDevice. Both capture
 * methods do nothing unless the device is already running, so InitDevice must come first. Early
 * frames are skipped: a frame is taken only once more than 50 have arrived.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

namespace Infra.Helpers
{
    public class CameraHelper
    {
        private static Dictionary<string, VideoCaptureDevice> _devicesDic;

        static CameraHelper()
        {
            FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            var _devices = new List<FilterInfo>();
            _devicesDic = new Dictionary<string, VideoCaptureDevice>();

            foreach (FilterInfo item in videoDevices)
            {
                try
                {
                    _devices.Add(item);
                    VideoCaptureDevice vs = new VideoCaptureDevice(item.MonikerString);
                    // Picks the capability with the largest pixel area, so 1920x1080 (2,073,600)
                    // wins over 1280x720 (921,600). If there are no capabilities, or two share
                    // that area, Max or Single throws and the catch leaves the device out.
                    var max = vs.VideoCapabilities.Max(y => y.FrameSize.Width * y.FrameSize.Height);
                    vs.VideoResolution = vs.VideoCapabilities.Single(x => x.FrameSize.Width * x.FrameSize.Height == max);
                    // A second device with an already used name makes Add throw, so only the first
                    // one is kept.
                    _devicesDic.Add(item.Name, vs);
                }
                catch (Exception)
                {

                }
            }
        }

        public static void InitDevice(string deviceName)
        {
            if (!_devicesDic.ContainsKey(deviceName))
                return;

            if (!_devicesDic[deviceName].IsRunning)
                _devicesDic[deviceName].Start();
        }

        public static void StopDevice(string deviceName)
        {
            // WaitForStop blocks the caller until the capture thread has ended.
            if (deviceName == null || !_devicesDic.ContainsKey(deviceName))
                return;

            if (_devicesDic[deviceName].IsRunning)
            {
                _devicesDic[deviceName].SignalToStop();
                _devicesDic[deviceName].WaitForStop();
            }
        }


        public static List<string> GetDeviceNames()
        {
            return _devicesDic.Keys.ToList();
        }
        public static Bitmap CaptureFrame(string deviceName, int timeOut)
        {
            if (!_devicesDic.ContainsKey(deviceName))
                return null;

            if (!_devicesDic[deviceName].IsRunning)
                return null;


            Bitmap bmp = null;
            NewFrameEventHandler ev = null;

            AutoResetEvent autoResetEvent1 = new AutoResetEvent(false);
            int count = 0;
            ev = new NewFrameEventHandler((s, e) =>
            {
                // count is local to this call, so frames 1 to 51 see 0 to 50 and are skipped. The
                // 52nd frame after subscribing is the one cloned.
                if (count++ > 50)
                {
                    _devicesDic[deviceName].NewFrame -= ev;
                    // The clone gives the caller a bitmap of its own, separate from the frame
                    // passed to the event.
                    bmp = (Bitmap)e.Frame.Clone();
                    autoResetEvent1.Set();
                }
            });
            _devicesDic[deviceName].NewFrame += ev;

            // If no frame is taken within timeOut milliseconds, bmp is still null and null is
            // returned.
            autoResetEvent1.WaitOne(timeOut);
            return bmp;
        }

        public static void CaptureFrame(string deviceName, Action<Bitmap> capture)
        {
            if (!_devicesDic.ContainsKey(deviceName))
                return;

            if (!_devicesDic[deviceName].IsRunning)
                return;

            NewFrameEventHandler ev = null;
            ev = new NewFrameEventHandler((s, e) =>
            {
                // This checks the device's total FramesReceived, not a per-call count. On a device
                // that has already run past 50 frames, the next frame is delivered. capture is
                // called from the NewFrame handler after this method has returned.
                if (_devicesDic[deviceName].FramesReceived > 50)
                {
                    _devicesDic[deviceName].NewFrame -= ev;
                    Bitmap bmp = null;
                    bmp = (Bitmap)e.Frame.Clone();
                    capture(bmp);
                }
            });
            _devicesDic[deviceName].NewFrame += ev;

        }
    }
}
