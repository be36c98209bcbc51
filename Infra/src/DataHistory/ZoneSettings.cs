/*
 * Describes one zone's settings and mowing figures as change-notifying properties. The settings
 * include the program, edge and islands flags, area, entry point and intensity, alongside
 * percentages and TimeSpan durations kept both overall and per day. Each setter writes its backing
 * field and then calls the inherited OnPropertyChanged with the property name, without checking
 * whether the value changed. ToString builds a one-line comma-separated summary from four of the
 * properties.
 */
using System;

namespace Infra.DataHistory {
    public class ZoneSettings : NotifyBase {

        #region fields

        /// <summary>
        /// Fields start at their defaults: zero for the ints, false for the flags, TimeSpan.Zero
        /// for the durations and the enum value 0 for Zone, so a fresh instance reports these until
        /// assigned.
        /// </summary>
        Zones zone;
        bool programEnable;
        int area;
        bool edgeEnable;
        int entryPoint;
        int mowingPercent;
        int mowingPercentDaily;
        /// <summary>
        /// The required and performed durations are TimeSpan values, so a figure over 24 hours is
        /// kept in full: 30 hours reads as 1 day 6 hours, with TotalHours of 30.
        /// </summary>
        TimeSpan requiredMowingHours;
        TimeSpan requiredMowingHoursDaily;
        TimeSpan requiredMowingHoursIntensityDaily;
        TimeSpan performedMowingHours;
        TimeSpan performedMowingHoursDaily;
        int intensity;
        bool islandsEnable;
        int nearWireFollowMaxTrack;

        #endregion fields

        #region properties

        public Zones Zone {
            get {
                return zone;
            }
            set {
                zone = value;
                OnPropertyChanged("Zone");
            }
        }

        public bool ProgramEnable {
            get {
                return programEnable;
            }
            set {
                programEnable = value;
                OnPropertyChanged("ProgramEnable");
            }
        }

        public int Area {
            get {
                return area;
            }
            set {
                area = value;
                OnPropertyChanged("Area");
            }
        }

        public bool EdgeEnable {
            get {
                return edgeEnable;
            }
            set {
                edgeEnable = value;
                OnPropertyChanged("EdgeEnable");
            }
        }

        public int EntryPoint {
            get {
                return entryPoint;
            }
            set {
                entryPoint = value;
                OnPropertyChanged("EntryPoint");
            }
        }

        /// <summary>
        /// Both percentages are plain ints with no range check, so values below 0 or above 100 are
        /// stored as given.
        /// </summary>
        public int MowingPercent {
            get {
                return mowingPercent;
            }
            set {
                mowingPercent = value;
                OnPropertyChanged("MowingPercent");
            }
        }

        public int MowingPercentDaily {
            get {
                return mowingPercentDaily;
            }
            set {
                mowingPercentDaily = value;
                OnPropertyChanged("MowingPercentDaily");
            }
        }

        public TimeSpan RequiredMowingHours {
            get {
                return requiredMowingHours;
            }
            set {
                requiredMowingHours = value;
                OnPropertyChanged("RequiredMowingHours");
            }
        }

        public TimeSpan RequiredMowingHoursDaily {
            get {
                return requiredMowingHoursDaily;
            }
            set {
                requiredMowingHoursDaily = value;
                OnPropertyChanged("RequiredMowingHoursDaily");
            }
        }

        public TimeSpan RequiredMowingHoursIntensityDaily {
            get {
                return requiredMowingHoursIntensityDaily;
            }
            set {
                requiredMowingHoursIntensityDaily = value;
                OnPropertyChanged("RequiredMowingHoursIntensityDaily");
            }
        }

        public TimeSpan PerformedMowingHours {
            get {
                return performedMowingHours;
            }
            set {
                performedMowingHours = value;
                OnPropertyChanged("PerformedMowingHours");
            }
        }

        public TimeSpan PerformedMowingHoursDaily {
            get {
                return performedMowingHoursDaily;
            }
            set {
                performedMowingHoursDaily = value;
                OnPropertyChanged("PerformedMowingHoursDaily");
            }
        }

        public int Intensity {
            get {
                return intensity;
            }
            set {
                intensity = value;
                OnPropertyChanged("Intensity");
            }
        }

        public bool IslandsEnable {
            get {
                return islandsEnable;
            }
            set {
                islandsEnable = value;
                OnPropertyChanged("IslandsEnable");
            }
        }

        public int NearWireFollowMaxTrack {
            get {
                return nearWireFollowMaxTrack;
            }
            set {
                nearWireFollowMaxTrack = value;
                OnPropertyChanged("NearWireFollowMaxTrack");
            }
        }

        #endregion properties

        /// <summary>
        /// Formats Zone, Area, ProgramEnable and MowingPercent in their default string forms, and
        /// the doubled comma leaves an empty field between the area and the enabled flag. For
        /// example, Area 250, ProgramEnable true and MowingPercent 40 give the zone's text followed
        /// by ",250 m²,,Enabled-True, mowing 40%". The durations, daily figures and the other flags
        /// are not included.
        /// </summary>
        public override string ToString() {
            return String.Format("{0},{1} m²,,Enabled-{2}, mowing {3}%",Zone,Area,ProgramEnable,MowingPercent);
        }
    }
}
