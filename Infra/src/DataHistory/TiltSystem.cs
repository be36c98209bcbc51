/*
 * Holds two angle readings and three event counters as integers. Each is exposed through a
 * property whose setter stores the value and then calls the inherited OnPropertyChanged with the
 * property name as a string literal. The setter never compares the old and new values, so every
 * assignment makes the call, even when the value is unchanged.
 */
namespace Infra.DataHistory {
    public class TiltSystem : NotifyBase {
        #region fields

        /// <summary>
        /// The backing fields start at zero, and nothing here limits their range, so negative
        /// angles or counts are stored exactly as given.
        /// </summary>
        private int verticalAngle;
        private int horizontalAngle;
        private int slopeEventCount;
        private int tiltEventCount;
        private int liftEventCount;

        #endregion fields

        #region properties

        public int VerticalAngle {
            get {
                return verticalAngle;
            }
            set {
                verticalAngle = value;
                // The literal must match the property name exactly; renaming the property without
                // updating it would pass the old name.
                OnPropertyChanged("VerticalAngle");
            }
        }

        public int HorizontalAngle {
            get {
                return horizontalAngle;
            }
            set {
                horizontalAngle = value;
                OnPropertyChanged("HorizontalAngle");
            }
        }

        public int SlopeEventCount {
            get {
                return slopeEventCount;
            }
            set {
                slopeEventCount = value;
                OnPropertyChanged("SlopeEventCount");
            }
        }

        public int TiltEventCount {
            get {
                return tiltEventCount;
            }
            set {
                tiltEventCount = value;
                OnPropertyChanged("TiltEventCount");
            }
        }

        public int LiftEventCount {
            get {
                return liftEventCount;
            }
            set {
                liftEventCount = value;
                OnPropertyChanged("LiftEventCount");
            }
        }

        #endregion properties
    }
}
