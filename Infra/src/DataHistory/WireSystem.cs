/*
 * Pairs a RobotSignalType value with a no-wire event counter, and each setter stores its value and
 * then calls OnPropertyChanged with the property name, with no check for an unchanged value.
 */
namespace Infra.DataHistory {
    public class WireSystem : NotifyBase {
        #region fields

        RobotSignalType signalType;
        int noWireEventCount;

        #endregion fields

        #region properties

        public RobotSignalType SignalType {
            get {
                return signalType;
            }
            set {
                signalType = value;
                OnPropertyChanged("SignalType");
            }
        }

        public int NoWireEventCount {
            get {
                return noWireEventCount;
            }
            set {
                noWireEventCount = value;
                OnPropertyChanged("NoWireEventCount");
            }
        }

        #endregion properties
    }
}
