/*
 * Models one robot operation as a tree of plain property bags, with one nested class per phase of
 * the operation or per subsystem. The nested objects are created with their parents, down to the
 * arrays of seven for weekdays and zones. Reason lists and ID lists are left null. Each reason
 * message sits beside a numeric ID property, and nothing here keeps the two in step. The types
 * hold only data, so filling and reading them happens outside these classes.
 */
using System;
using System.Collections.Generic;
using Server.Data_History.Mapping;

using Infra;
using Infra.RobotObjects;

namespace Server.Data_History
{
    /// <summary>
    /// One robot operation as read from the data history tables. Every section exists from
    /// construction, so the readers fill them in place. Sections and properties marked with
    /// RtSimpleAttribute are filled from the row by MappingAttribute.FillAccordingProperties.
    /// </summary>
    public class OperationInfo : InfoBase
    {
        /// <summary>
        /// Only General and Robot carry the attribute at section level; the other sections have no
        /// such mark here.
        /// </summary>
        [RtSimple]
        public GeneralInfo General { get; set; } = new GeneralInfo();
        [RtSimple]
        public RobotInfo Robot { get; set; } = new RobotInfo();
        /// <summary>
        /// These sections are created eagerly, but some of their list properties have no
        /// initializer and stay null.
        /// </summary>
        public ChargeInfo Charge { get; set; } = new ChargeInfo();
        public DepartInfo Depart { get; set; } = new DepartInfo();
        public OperationStartInfo Operation_start { get; set; } = new OperationStartInfo();
        public BaseSearchInfo Base_search { get; set; } = new BaseSearchInfo();
        public ScanInfo Scan { get; set; } = new ScanInfo();
        public EdgeInfo Edge { get; set; } = new EdgeInfo();
        public OperationEndInfo Operation_end { get; set; } = new OperationEndInfo();
        public DSInfo DS { get; set; } = new DSInfo();
        public MowInfo Mow { get; set; } = new MowInfo();
        public DriveInfo Drive { get; set; } = new DriveInfo();
        public WireInfo Wire { get; set; } = new WireInfo();
        public FrontWheelInfo Front_wheel { get; set; } = new FrontWheelInfo();
        public TiltInfo Tilt { get; set; } = new TiltInfo();
        public BumperInfo Bumper { get; set; } = new BumperInfo();

        public class GeneralInfo
        {
            public int Email_id { get; set; }
            public int Email_retry_number { get; set; }
            /// <summary>
            /// The attribute carries a name in the spaced style of the history table's columns,
            /// such as [Robot Serial Number] in DataHistoryAPI, instead of the property's own name.
            /// </summary>
            [RtSimple("Email Receive Date")]
            public DateTime Email_recived_date_time { get; set; }
            /// <summary>
            /// DataHistoryAPI sorts its rows by the [Operation Id] column, newest first.
            /// </summary>
            public int Operation_id { get; set; }
            public int Operation_cycle { get; set; }
            public int Operation_cycle_index { get; set; }
            public DateTime Ready_for_operation_date_time { get; set; }
            public DateTime Operation_start_date_time { get; set; }
            public DateTime Operation_end_date_time { get; set; }
            /// <summary>
            /// A separate value: nothing here works it out from the start and end times.
            /// </summary>
            public TimeSpan Operation_duration { get; set; }
            /// <summary>
            /// The ID and the message beside it are separate properties, so setting one leaves the
            /// other unchanged.
            /// </summary>
            public int StopReasonID { get; set; }
            public RobotMessage Operation_stop_reason { get; set; }
            public int OperationState { get; set; }
            public int Back_docking_distance { get; set; }
            public GlobalVariables.RobotOperationStatus Operation_status { get; set; }
            public int Sort_id { get; set; }
        }

        public class RobotInfo
        {
            /// <summary>
            /// Mapped from the same column that DataHistoryAPI filters its rows on, so every
            /// operation read for a robot carries that robot's serial.
            /// </summary>
            [RtSimple("Robot Serial Number")]
            public string Serial_number { get; set; }
            public RobotType Type { get; set; }
            public int Model_id { get; set; }
            public int Brand_id { get; set; }
            public int Controller_sw_version_main { get; set; }
            public int Controller_sw_version_test { get; set; }
            public int Monitor_sw_version_main { get; set; }
            public int Monitor_sw_version_test { get; set; }
            public int UI_sw_version { get; set; }
            public int BLE_sw_version { get; set; }
            public int Mainboard_version { get; set; }
            public TimeSpan Robot_total_work_time { get; set; }
            public DateTime Time { get; set; }
            public DateTime Last_software_update { get; set; }
            /// <summary>
            /// The three settings objects are created with RobotInfo, so they can be filled without
            /// null checks.
            /// </summary>
            public SettingsInfo Settings { get; set; } = new SettingsInfo();
            public ProgramSettingsInfo Program_settings { get; set; } = new ProgramSettingsInfo();
            public ZoneSettingsInfo Zone_settings { get; set; } = new ZoneSettingsInfo();
        }

        public class SettingsInfo
        {
            public bool Turbo_mode_enable { get; set; }
            public bool Child_lock_enable { get; set; }
            public bool Anti_theft_enable { get; set; }
            public int Anti_theft_code { get; set; }
            public RobotSignalType Signal_type { get; set; }
            public string Schedule_on_off { get; set; }
            public int SD_Card_Errors { get; set; }
            public bool Audio_Enable { get; set; }
            public bool Both_Directions { get; set; }
            public int GSM_Module_Type { get; set; }
            public int GSM_RSSI_Level { get; set; }
            public string GSM_Sim_Card_ID { get; set; }
        }

        /// <summary>
        /// Program_enable has one entry per weekday, Sunday first.
        /// </summary>
        public class ProgramSettingsInfo
        {
            /// <summary>
            /// Starts as seven false entries, so with Sunday at index 0, Program_enable[1] is
            /// Monday.
            /// </summary>
            public bool[] Program_enable { get; set; } = new bool[7];
            public bool Inactive_hours_1_enable { get; set; }
            /// <summary>
            /// The time windows are nullable and stay null when not given, while the enable flags
            /// default to false.
            /// </summary>
            public DateTime? Inactive_hours_1_from { get; set; }
            public DateTime? Inactive_hours_1_to { get; set; }
            public bool Inactive_hours_2_enable { get; set; }
            public DateTime? Inactive_hours_2_from { get; set; }
            public DateTime? Inactive_hours_2_to { get; set; }
            public DayResultInfo Day_result { get; set; } = new DayResultInfo();
        }

        /// <summary>
        /// The arrays hold one entry per zone, seven in all.
        /// </summary>
        public class ZoneSettingsInfo
        {
            public Zones Active_zone { get; set; }
            public bool[] Program_enable { get; set; } = new bool[7];
            /// <summary>
            /// The arrays start with their types' defaults: the strings and int? entries null, the
            /// ints 0, the bools false and the TimeSpans zero. So an unset nullable entry can be
            /// told apart from a real value, but an unset bool cannot be told apart from false.
            /// </summary>
            public string[] Zones_area { get; set; } = new string[7];
            public int[] Zones_intansity { get; set; } = new int[7];
            public bool[] Base_station_enable { get; set; } = new bool[7];
            public bool[] Edge_enable { get; set; } = new bool[7];
            public bool[] Islands_enable { get; set; } = new bool[7];
            public bool[] Near_wire_follow_enable { get; set; } = new bool[7];
            public int?[] Near_wire_follow_max_distance { get; set; } = new int?[7];
            public int?[] Subzone_distance { get; set; } = new int?[7];
            public TimeSpan[] Mowing_hour_required { get; set; } = new TimeSpan[7];
            public TimeSpan[] Mowing_hour_required_daily { get; set; } = new TimeSpan[7];
            public TimeSpan[] Mowing_hour_actual { get; set; } = new TimeSpan[7];
            public TimeSpan[] Mowing_hour_debt { get; set; } = new TimeSpan[7];
            public int?[] Mowing_hour_completed { get; set; } = new int?[7];
            public int Entry_one_distance { get; set; }
            public int Entry_two_distance { get; set; }
        }

        /// <summary>
        /// Charging before the operation, in four stages.
        /// </summary>
        public class ChargeInfo
        {
            /// <summary>
            /// Start_date_time is not nullable and defaults to DateTime.MinValue, while Duration
            /// and Battery_ready_date_time can stay null.
            /// </summary>
            public DateTime Start_date_time { get; set; }
            public TimeSpan? Duration { get; set; }
            public DateTime? Battery_ready_date_time { get; set; }
            /// <summary>
            /// Each of the four stages gets its own StageInfo object.
            /// </summary>
            public StageInfo Stage1 { get; set; } = new StageInfo();
            public StageInfo Stage2 { get; set; } = new StageInfo();
            public StageInfo Stage3 { get; set; } = new StageInfo();
            public StageInfo Stage4 { get; set; } = new StageInfo();
            public int Charge_detect_temperature { get; set; }
            public int Max_temperature { get; set; }
            public int Max_current { get; set; }
            public int Start_capacity { get; set; }
            public int Start_voltage { get; set; }
            public int Charging_problems { get; set; }
            /// <summary>
            /// These two counters are long, unlike the int counters around them.
            /// </summary>
            public long Battery_error { get; set; }
            public long Battery_Cycle_Number { get; set; }
            public int Suspended_events { get; set; }
            public TimeSpan? Suspended_duration { get; set; }
        }

        public class DepartInfo
        {
            /// <summary>
            /// Go_to_subzone_duration is not nullable and reads zero until set.
            /// </summary>
            public TimeSpan Go_to_subzone_duration { get; set; }
            public RobotMessage No_depart_reason_last { get; set; }
            /// <summary>
            /// Both reason lists and the ID list have no initializer and stay null until assigned.
            /// </summary>
            public List<RobotMessage> No_depart_reasons { get; set; }
            public List<int> NoDepartReasonIDs { get; set; }
            public List<RobotMessage> Shunt_reasons { get; set; }
        }

        /// <summary>
        /// Start_automatic and Start_from_base stay null while the row does not tell them.
        /// </summary>
        public class OperationStartInfo
        {
            public bool? Start_automatic { get; set; }
            public bool? Start_from_base { get; set; }
            public GlobalVariables.RobotOperationStartMode Start_mode { get; set; }
            /// <summary>
            /// The start, the base search and the operation end each own a separate BatteryInfo, so
            /// the three readings never share one object.
            /// </summary>
            public BatteryInfo Battery { get; set; } = new BatteryInfo();
        }

        /// <summary>
        /// The return to base: To_wire_duration is the time until the wire was reached and
        /// On_wire_duration the rest of Duration.
        /// </summary>
        public class BaseSearchInfo
        {
            /// <summary>
            /// Every timing here is nullable, so a base search with no recorded start or duration
            /// stays null.
            /// </summary>
            public DateTime? Start_date_time { get; set; }
            public TimeSpan? Duration { get; set; }
            public TimeSpan? To_wire_duration { get; set; }
            /// <summary>
            /// With Duration at 10 minutes and To_wire_duration at 4 minutes, this holds the
            /// remaining 6 minutes.
            /// </summary>
            public TimeSpan? On_wire_duration { get; set; }
            public BatteryInfo Battery { get; set; } = new BatteryInfo();
            public int GoToBaseReasonID { get; set; }
            public RobotMessage Go_to_base_reason { get; set; }
            public RobotMessage Halt_reason { get; set; }
            /// <summary>
            /// Unlike the other durations of the base search, Halt_time is not nullable and
            /// defaults to zero.
            /// </summary>
            public TimeSpan Halt_time { get; set; }
            public bool NearWirePerformed { get; set; }
            /// <summary>
            /// Null until assigned, like Near_wire_end_reasons below.
            /// </summary>
            public List<int> NearWireEndReasonIDs { get; set; }
            public List<RobotMessage> Near_wire_end_reasons { get; set; }
            public int Near_wire_following_max_track_number { get; set; }
            public int Near_wire_following_track_number { get; set; }
            public int Near_wire_following_distance { get; set; }
        }

        public class ScanInfo
        {
            /// <summary>
            /// Duration is not nullable, but Mowing_duration can stay null.
            /// </summary>
            public DateTime Mowing_start_date_time { get; set; }
            public TimeSpan Duration { get; set; }
            public TimeSpan? Mowing_duration { get; set; }
        }

        public class EdgeInfo
        {
            public TimeSpan Duration { get; set; }
            public TimeSpan Mowing_duration { get; set; }
            public int Distance { get; set; }
            public int Quarters { get; set; }
            /// <summary>
            /// End_reasons and EgdeEndReasonIDs have no initializer and stay null until assigned.
            /// </summary>
            public List<RobotMessage> End_reasons { get; set; }
            public List<int> EgdeEndReasonIDs { get; set; }
        }

        public class OperationEndInfo
        {
            /// <summary>
            /// The end of the operation records only a battery reading, unlike the other phases.
            /// </summary>
            public BatteryInfo Battery { get; set; } = new BatteryInfo();
        }

        public class DSInfo
        {
            public int Detect_RSSI_level { get; set; }
            public bool Valid_signal { get; set; }
        }

        public class MowInfo
        {
            public int Driver_problem_events { get; set; }
            public int Over_heat_event { get; set; }
            public int Deck_height { get; set; }
            public int Normal_mode_rpm { get; set; }
            /// <summary>
            /// Mow and Drive each create their own left and right Motor objects, so the four motors
            /// are filled independently.
            /// </summary>
            public Motor Left { get; set; } = new Motor();
            public Motor Right { get; set; } = new Motor();
        }

        public class DriveInfo
        {
            public int Driver_problem_events { get; set; }
            public int Overcurrent_speed_events { get; set; }
            public Motor Left { get; set; } = new Motor();
            public Motor Right { get; set; } = new Motor();
        }

        public class WireInfo
        {
            public int No_signal_events { get; set; }
        }

        public class FrontWheelInfo
        {
            public int Slippage_events { get; set; }
            public int CFP_Events { get; set; }
            /// <summary>
            /// The event time is kept as a TimeSpan next to the event count.
            /// </summary>
            public TimeSpan CFP_Time_of_Events_TimeSpan { get; set; }
        }

        public class TiltInfo
        {
            public int Vertical_angle_avg { get; set; }
            public int Horizontal_angle_avg { get; set; }
            public int Slope_events { get; set; }
            public int Tilt_events { get; set; }
            public int Lift_events { get; set; }
        }

        public class BumperInfo
        {
            /// <summary>
            /// A plain bool that defaults to false; the event counters below default to 0.
            /// </summary>
            public bool Rear_enable { get; set; }
            public int Events { get; set; }
            public int Events_In_Forward { get; set; }
            public int Events_in_Backwards { get; set; }
            public int Side_Events { get; set; }
        }
    }
}
