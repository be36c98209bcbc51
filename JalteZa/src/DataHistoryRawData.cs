/*
 * DataHistoryCommon holds one robot operation's history fields on top of the OperationId from
 * IndexDB. It turns the week-relative base search start into an absolute date through DateCombine,
 * using 60-second units. HistorySearchFilter gathers a robot serial, a date range and a search
 * key, and clamps or shifts the dates as they are assigned. It then renders the serial and the
 * dates as quoted, invariant-culture strings for an API query.
 */
using log4net;
using System;
using System.Globalization;

namespace JalteZa
{

    public class DataHistoryCommon : IndexDB
    {

        public override string ToString()
        {
            // Output reads operation id, a dot, the real start date in the current culture, then
            // the serial.
            return string.Format("{0}.{1} , {2}", OperationId, RealStartDateTime, RobotSerialNumber);
        }

        public string RobotSerialNumber { get; set; }

        public int FamilyType { get; set; }

        public int SoftwareVersion { get; set; }

        public byte SoftwareVersionTestID { get; set; }


        public short MainboardVersion { get; set; }

        public int ChargeStage1StartTime { get; set; }

        public int ChargeStage2StartTime { get; set; }

        public int ChargeStage3StartTime { get; set; }

        public int BaseSearchStartTime { get; set; }

        public DateTime BaseSearchStartTimeForGui
        {
            get
            {
                // BaseSearchStartTime counts minutes from Sunday. Multiplying by 60 gives seconds,
                // so with a Wednesday start a value of 90 gives 01:30 on the preceding Sunday.
                return DateCombine(RealStartDateTime, BaseSearchStartTime, 60);
            }

        }
        public int EmailID { get; set; }

        public short EmailRetryNumber { get; set; }

        public short OperationCycleIndex { get; set; }
        public string GSMSimCardID { get; set; }

        public DateTime RealStartDateTime { get; set; }

    }



    public class HistorySearchFilter
    {

        /// <summary>
        /// Shared lower bound for both dates. Earlier values, including DateTime.MinValue, are
        /// raised to 1 January 1850.
        /// </summary>
        static DateTime _dateMinimum = new DateTime(1850, 1, 1);

        public HistorySearchFilter(string robotBarcode)
        {
            RobotSerial = robotBarcode;
        }

        DateTime _FromDate;

        public DateTime FromDate
        {
            get { return _FromDate; }
            set
            {
                if (value < _dateMinimum)
                {
                    _FromDate = _dateMinimum;
                }
                else
                {
                    _FromDate = value;
                }
            }
        }

        /// <summary>
        /// Public field: writing it directly skips both the clamp and the one-day shift done by the
        /// ToDate setter.
        /// </summary>
        public DateTime _ToDate;
        public DateTime ToDate
        {

            get { return _ToDate; }
            set
            {
                if (value < _dateMinimum)
                {
                    _ToDate = _dateMinimum;
                }
                else
                {
                    // The stored value is one day later, so setting 5 March 00:00 keeps 6 March
                    // 00:00. Assigning ToDate from its own getter shifts it again.
                    _ToDate = value.AddDays(1);
                }
            }
        }

        public string RobotType { get; set; }

        public string RobotSerial { get; set; }


        public string RobotSerialApiParam
        {
            get
            {
                // Wraps the serial in double quotes. A null serial yields just the two quote
                // characters.
                return "\"" + RobotSerial + "\"";
            }
        }

        public string FromDateApiParam
        {
            get
            {
                // Date text follows the invariant culture, so it does not depend on the client machine.
                return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", FromDate);
            }
        }


        public string ToDateApiParam
        {
            get
            {
                // Formats the shifted value, so the range sent ends one day after the date that
                // was set.
                return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", ToDate);
            }
        }

        public string KeyForSearch { get; set; }
        public Type TypeOfHistory { get; set; }

        public override string ToString()
        {
            return string.Format("{0} from {1} to {2} key {3}", RobotSerial, FromDate, ToDate, KeyForSearch);
        }
    }



}
