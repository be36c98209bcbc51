/*
 * Holds the DirectShow video input list and the camera chosen from it, for the view to bind to.
 * Both the constructor and SelectCamera look for an exact name match in VideoInputNames and take
 * the device at the same index in VideoInputDevices, so the two lists are read as parallel.
 */
using Infra;
using System.Linq;
using System.Windows.Controls;

using WPFMediaKit.DirectShow.Controls;
using DirectShowLib;

namespace RoboTests.ViewModels
{
    public class CameraViewModel : NotifyBase
    {
        private MultimediaUtil multimediaUtil;
        public MultimediaUtil MultimediaUtil
        {
            get
            {
                return multimediaUtil;
            }
            set
            {
                multimediaUtil = value;
                OnPropertyChanged("MultimediaUtil");
            }
        }

        private DsDevice selectedCamera;
        public DsDevice SelectedCamera
        {
            get
            {
                return selectedCamera;
            }
            set
            {
                selectedCamera = value;
                OnPropertyChanged("SelectedCamera");
            }

        }

        /// <summary>
        /// An unknown name gives index -1 and the indexer throws; the empty catch then leaves
        /// SelectedCamera null.
        /// </summary>
        public CameraViewModel(string cameraName)
        {
            try
            {
                MultimediaUtil = new MultimediaUtil();
                var cameraIndex = MultimediaUtil.VideoInputNames.ToList().FindIndex(name => (name == cameraName));
                SelectedCamera = MultimediaUtil.VideoInputDevices[cameraIndex];
            }
            catch
            {

            }
        }

        /// <summary>
        /// Unlike the constructor, nothing catches here, so a name not in the list throws to the
        /// caller.
        /// </summary>
        public void SelectCamera(string cameraName)
        {
            var cameraIndex = MultimediaUtil.VideoInputNames.ToList().FindIndex(name => (name == cameraName));
            SelectedCamera = MultimediaUtil.VideoInputDevices[cameraIndex];
        }

    }
}
