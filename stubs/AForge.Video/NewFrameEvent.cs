// Stand-in for AForge.Video (not served here): the new-frame event of a video source.
using System;
using System.Drawing;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame) { Frame = frame; }

        /// <summary>The source reuses the frame after the handlers return: clone it to keep it.</summary>
        public Bitmap Frame { get; }
    }
}
