// Stand-in for WPFMediaKit (not served here): the camera list and the WPF element that shows a
// camera (VideoCaptureDevice). No camera is attached, so the lists are empty and the element stays
// blank.
using System.Linq;
using System.Windows;
using DirectShowLib;

namespace WPFMediaKit.DirectShow.Controls
{
    public class MultimediaUtil
    {
        public DsDevice[] VideoInputDevices { get; } = new DsDevice[0];
        public string[] VideoInputNames => VideoInputDevices.Select(d => d.Name).ToArray();
    }

    public class VideoCaptureElement : FrameworkElement
    {
        public static readonly DependencyProperty VideoCaptureDeviceProperty =
            DependencyProperty.Register(nameof(VideoCaptureDevice), typeof(DsDevice), typeof(VideoCaptureElement));

        public DsDevice VideoCaptureDevice
        {
            get { return (DsDevice)GetValue(VideoCaptureDeviceProperty); }
            set { SetValue(VideoCaptureDeviceProperty, value); }
        }
    }
}
