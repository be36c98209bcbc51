// Stand-in for AForge.Video.DirectShow (not served here): camera enumeration and capture with no
// camera attached, so the device list is empty and no frame ever arrives.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        /// <summary>DirectShow's video input device category.</summary>
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>The devices of a category: none here.</summary>
    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        public FilterInfoCollection(Guid category) : base(new List<FilterInfo>()) { }
    }

    public class VideoCapabilities
    {
        public Size FrameSize { get; }
    }

    /// <summary>
    /// A camera named by its moniker. None is attached, so it offers no capabilities and never
    /// runs: Start leaves IsRunning false and NewFrame is never raised.
    /// </summary>
    public class VideoCaptureDevice
    {
        public VideoCaptureDevice(string deviceMoniker) { }

        public event NewFrameEventHandler NewFrame;

        public VideoCapabilities[] VideoCapabilities { get; } = new VideoCapabilities[0];
        public VideoCapabilities VideoResolution { get; set; }
        public bool IsRunning => false;
        public int FramesReceived => 0;

        public void Start() { }
        public void SignalToStop() { }
        public void WaitForStop() { }
    }
}
