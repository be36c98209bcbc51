/*
 * Enumerations shared across the app: test and command states, device, robot and user kinds,
 * connection and ERP fields, and display choices. Many members carry a Description with display
 * text, and some carry Browsable(false), which hides them from property lists. A member without an
 * explicit value takes the previous value plus one, so inserting a member mid-list renumbers every
 * later member. That matters wherever a value is stored or compared by number. Several enums give
 * one value two or more names, and Enum.ToString may then return any of those names.
 */
using System;
using System.ComponentModel;
using Infra.Attributes;

namespace Infra
{
    /// <summary>
    /// What a test command does; stored as CommandFunctionID.
    /// </summary>
    public enum CommandFunctions
    {
        /// <summary>
        /// Implicit values run from WriteRead at 0 to COBOT_COMMAND at 16. Because the value is
        /// stored, new members belong at the end.
        /// </summary>
        WriteRead,
        Query,
        Dialog,
        UserMessage,
        UserInteraction,
        UserInteractionWithImage,
        SubTestFunction,
        Device_procedure,
        Miscellaneous_procedure,
        Miscellaneous_procedure_sub_test,
        Miscellaneous_procedure_sub_test_do_not_repeat,
        DeviceMessage,
        TestingHandler,
        BoardProgram,
        ScanQR,
        USBListener_procedure,
        COBOT_COMMAND,
    }

    public enum ProductionRobotParameters
    {
        /// <summary>
        /// Starts at 1, so Battery_serial is 2 and GSM_region is 19. The value 0, which an unset
        /// field holds, has no name.
        /// </summary>
        Robot_serial = 1,
        Battery_serial,
        Ds_serial,
        Mainboard_serial,
        PRD,
        Model,
        Mainboard_version,
        Software_version,
        Software_version_test,
        Monitor_software_version,
        Monitor_software_version_test,
        Ui_software_version,
        Ui_software_version_test,
        Ble_software_version,
        Ds_software_version,
        Ds_mac_adress,
        Sim_id,
        IMEI,
        GSM_region,
    }

    public enum ATEWireThickness
    {
        /// <summary>
        /// Each value equals the ohms in its Description. Non-standard is 0, which is also the
        /// value of an unset field.
        /// </summary>
        [Description("1ohm")]
        One_ohm = 1,
        [Description("2ohm")]
        Two_ohm = 2,
        [Description("3ohm")]
        Three_ohm = 3,
        [Description("Non standard")]
        non_standard = 0,
    }

    public enum ATEGardenLength
    {
        /// <summary>
        /// Each value times 100 gives the metres in its Description: 3 is 300m and 11 is 1100m.
        /// </summary>
        [Description("0m")]
        Zero_garden = 0,
        [Description("100m")]
        One_hundred_meter = 1,
        [Description("200m")]
        Two_hundred_meter = 2,
        [Description("300m")]
        Three_hundred_meter = 3,
        [Description("400m")]
        Four_hundred_meter = 4,
        [Description("500m")]
        Five_hundred_meter = 5,
        [Description("600m")]
        Six_hundred_meter = 6,
        [Description("700m")]
        Seven_hundred_meter = 7,
        [Description("800m")]
        Eight_hundred_meter = 8,
        [Description("900m")]
        Nine_hundred_meter = 9,
        [Description("1000m")]
        One_thousand_meter = 10,
        [Description("1100m")]
        One_thousand_one_hundred_meter = 11,
    }

    public enum ATEGardenType
    {
        /// <summary>
        /// Wire_cut is 0 and so is the default. The display text comes from each Description.
        /// </summary>
        [Description("Wire Cut")]
        Wire_cut = 0,

        [Description("Small Lawn")]
        A = 1,

        [Description("Big Lawn")]
        B = 2,
    }

    [Serializable]
    public enum BITType
    {
        /// <summary>
        /// INPUT has no explicit value and follows Final_test, so it is 4. No member is 0.
        /// </summary>
        Normal = 1,
        Failure = 2,
        Final_test = 3,
        INPUT
    }

    public enum CaptureOptions
    {
        /// <summary>
        /// NoCrop is 0, the default when no option is chosen.
        /// </summary>
        NoCrop, CropLeft, CropRight
    }


    public enum CobotOperationState
    {
        /// <summary>
        /// NotResponding is 0, so an unset field reads as not responding, not as idle.
        /// </summary>
        [Description("Cobot Not Responding")]
        NotResponding,
        [Description("Cobot in idle mode")]
        Idle,
        [Description("Cobot is in process")]
        InProcess,
        [Description("Cobot starting operation")]
        StartOperation,
        [Description("Cobot operation finished")]
        OperationFinished,
    }

    [Serializable]
    public enum ConnectionType
    {
        /// <summary>
        /// Browsable(false) hides Http_client, CobotMaster and BluetoothAndUsb from lists built on
        /// that attribute. They stay usable in code.
        /// </summary>
        [Description("No connection")]
        No_connection = 0,
        [Description("Serial port")]
        Serial_port = 1,
        [Description("BLE")]
        BLE = 2,
        [Description("HTTP"), Browsable(false)]
        Http_client = 3,
        [Description("USB")]
        USB = 4,
        [Description("Cobot"), Browsable(false)]
        CobotMaster = 5,
        [Description("Bluetooth and USB"), Browsable(false)]
        BluetoothAndUsb = 6,
    }
    public enum DashBoardPeriod
    {
        /// <summary>
        /// Values run from 0 to 3, and Total is the default.
        /// </summary>
        [Description("Total")]
        Total = 0,
        [Description("Last week")]
        LastWeek = 1,
        [Description("Last month")]
        LastMounth = 2,
        [Description("Last 3 months")]
        Last3Mounth = 3,
    }
    public enum DepartType
    {
        AutoDepart,
        ManualDepart,
        LawnManualDepart
    }

    public enum DeviceConnectionState
    {
        /// <summary>
        /// Explicit values run from 0 to 6, and Idle, at 0, is the default.
        /// </summary>
        [Description("Idle")]
        Idle = 0,
        [Description("Disconnecting")]
        Disconnecting = 1,
        [Description("Searching device")]
        SearchDevice = 2,
        [Description("Connecting")]
        Connecting = 3,
        [Description("Reconnecting")]
        Reconnecting = 4,
        [Description("Connected")]
        Connected = 5,
        [Description("Recover")]
        Recover = 6,
    }

    [Serializable]
    public enum DeviceType
    {
        /// <summary>
        /// Implicit values run from Robot at 0 to Datalogic at 34. Appending keeps the existing
        /// numbers; inserting shifts them.
        /// </summary>
        Robot,
        Ate,
        Docking_station,
        Mulitimeter,
        Gsm,
        Mulitimeter2,
        GsmJalvemex,
        Cobot,
        BLE5,
        Robot2,
        MultimeterU1232A,
        CHARGER,
        BODY,
        TREADMILL_91,
        TREADMILL_92,
        KNEE_ORTHOSES,
        BIKE_TABLE,
        Technosense,
        RBHS,
        Bullseye,
        Brooks_Smart,
        Falcon_Vac_Controller,
        Autogamma_Scanner,
        ANT,
        Bluetooth,
        Analyser,
        PC,
        USBDevice,
        Miscellaneous,
        PeriPcb,
        Odrive,
        Jig1,
        Pt1Cover,
        cPand,
        Datalogic,
    }

    public enum ERPPart
    {
        /// <summary>
        /// The first three members are hidden by Browsable(false). The rest take their label from a
        /// Description, except Backup_battery, which is hidden, and the members from Cpu_InPartNum
        /// on, which carry no attribute.
        /// </summary>
        [Browsable(false)]
        ErrorNumber,
        [Browsable(false)]
        ErrorMsg,
        [Browsable(false)]
        Ack,
        [Description("Robot Serial")]
        Robot,
        [Description("PRD")]
        Part_number,
        [Description("Robot Model")]
        Model_name,
        [Description("Software ID")]
        Software_id,
        [Description("Model ID")]
        Model_id,
        [Description("Brand ID")]
        Brand_id,
        [Browsable(false)]
        Backup_battery,
        [Description("GSM region")]
        Gsm_region,
        [Description("GPS Exist")]
        Gps,
        [Description("GSM Exist")]
        GSM,
        Cpu_InPartNum,
        Cpu_InSerial,
        Cpu_Mode_Ref,
        Cpu_Mode_Out_Num,
        Cpu_Out_PartNum,
        Charger_Serial,
        NB,
        is_refurbished,
        refurbished_reason,
    }

    public enum ERPRobot
    {
        /// <summary>
        /// ErrorNumber is set to 0 and the rest count up from it. Members from ROBOT_SERIAL_NUMBER
        /// on have neither a Description nor a Browsable mark.
        /// </summary>
        [Browsable(false)]
        ErrorNumber = 0,
        [Browsable(false)]
        ErrorMsg,
        [Browsable(false)]
        Ack,
        [Description("Robot Serial")]
        Robot,
        [Browsable(false)]
        PRD,
        [Description("Mainboard Serial")]
        MainboardSN,
        [Description("Battery Serial")]
        BatterySN,
        [Browsable(false)]
        Model,
        [Description("Robot SW")]
        SwVersion,
        [Description("Mainboard Version")]
        MainboardVersion,
        [Browsable(false)]
        StationName,
        [Browsable(false)]
        TestDate,
        [Browsable(false)]
        TestTime,
        [Browsable(false)]
        TestResult,
        [Browsable(false)]
        TestFailResult,
        [Browsable(false)]
        Spare1,
        [Browsable(false)]
        Spare2,
        [Browsable(false)]
        Spare3,
        [Browsable(false)]
        Spare4,
        [Browsable(false)]
        Spare5,
        [Description("BLE Version")]
        BLEVer,
        [Browsable(false)]
        DSSWVer,
        [Description("Monitor Main Version")]
        MonitorSWMain,
        [Description("Monitor Test Version")]
        MonitorSWTest,
        [Browsable(false)]
        UISWMain,
        [Description("UI Test Version")]
        UISWTest,
        [Browsable(false)]
        FrontBoard,
        [Description("BS Serial")]
        DockingStation,
        [Browsable(false)]
        DSMACAddress,
        [Browsable(false)]
        DriveMotorLeft,
        [Browsable(false)]
        DriveMotorRight,
        [Browsable(false)]
        MowingMotorLeft,
        [Browsable(false)]
        MowingMotorRight,
        [Description("GSM Serial")]
        GSM,
        [Description("SIM ID")]
        SIMID,
        [Description("IMEI")]
        IMEI,
        ROBOT_SERIAL_NUMBER,
        PACKET_NUMBER,
        MODE_REF,
        MAINBOARD_SERIAL,
        MAINBOARD_SW_VERSION,
        BATTERY_MODULE_SERIAL,
        SOFTWARE_VER_ID,
        BLE_SOFTWARE_VERSION_ID,
        MONITOR_RELEASE_SOFTWARE_ID,
        MONITOR_TEST_SOFTWARE_ID,
        CPU_INPUT_PART_NUMBER,
        CPU_INPUT_SERIAL_NUMBER,
        CPU_VERSION_ID,
        CPU_SWVERSION_ID,
        CHARGER_SERIAL,
        BSSN,
        PART_NUM_NEW,
        PART_NUM_OLD,
        ROBOTYPE,
        USER_NAME,
        DATE,
        TIME,
        ERP_ERROR_NUMBER,
        MAINBOARD_REPLACEMENT,
        CLIENT_SW_FOR_PRIORITY,
        Sim_Imsi,
    }

    public enum GSMMode
    {
        /// <summary>
        /// GSM is 0 and the default.
        /// </summary>
        [Description("GSM")]
        GSM,
        [Description("GPS")]
        GPS
    }

    public enum GSMNetwork
    {
        /// <summary>
        /// The values do not follow label order. NBIOT is 0, so an unset field reads as 4G - NBIOT,
        /// not as None, which is 1.
        /// </summary>
        [Description("None")]
        None = 1,
        [Description("2G")]
        GSM = 2,
        [Description("4G")]
        LTE = 4,
        [Description("4G - NBIOT")]
        NBIOT = 0,
    }

    public enum GSMOnOffState
    {
        /// <summary>
        /// Explicit values 0 to 2, with Off as the default.
        /// </summary>
        Off = 0,
        On = 1,
        ERP = 2
    }

    public enum GSMType
    {
        /// <summary>
        /// None is 0 and the default.
        /// </summary>
        [Description("None")]
        None = 0,
        [Description("Quectel")]
        Quectel = 1,
        [Description("Jalvemex")]
        Jalvemex = 2
    }

    public enum InteractionTypeEnum
    {
        /// <summary>
        /// Each value is a separate bit, so choices can be combined with a bitwise or: Ok or Cancel
        /// gives 3. The enum has no Flags attribute, so ToString prints such a combination as the
        /// number. The value 0 has no name.
        /// </summary>
        Ok = 1,
        Cancel = 2,
        Skip = 4,
        Continue = 8,
        Yes = 16,
        No = 32,
        Retry = 64,
        TimeOut = 128,
        None = 256,
        ForecedClose = 512,
        Save = 1024,
        Update = 2048,
    }

    public enum LanguagesType
    {
        /// <summary>
        /// Each Description holds the language's name in that language. English is 0 and the
        /// default.
        /// </summary>
        [Description("English")] English = 0,
        [Description("Deutsch")] German = 1,
        [Description("Nederlands")] Dutch = 2,
        [Description("Français")] French = 3,
        [Description("Svenska")] Swedish = 4,
        [Description("Dansk")] Danish = 5,
        [Description("Italiano")] Italian = 6,
        [Description("Español")] Spanish = 7,
        [Description("Norsk")] Norwegian = 8,
    }

    public enum ProcessType
    {
        /// <summary>
        /// Implicit values run from 0 to 5. AppStatistics keeps one of them in ProcessID, and a
        /// record whose ProcessID is never set reads as Programming.
        /// </summary>
        Programming,
        Factory_default,
        Mainboard_replacement,
        Test,
        Frontboard_Replacement,
        Application_loaded
    }

    public enum ProjectType
    {
        /// <summary>
        /// Starts at 1, so the default value 0 has no name.
        /// </summary>
        Release = 1,
        Beta = 2,
        Dev = 3
    }

    /// <summary>
    /// How a command parameter's measured value is analysed before it is compared with its limits.
    /// </summary>
    public enum ResultAnalizeFunction
    {
        /// <summary>
        /// None is 0 and the default.
        /// </summary>
        None,
        SubtActionToFirst,
    }

    public enum RobotCpuMemorySize
    {
        /// <summary>
        /// M512KB is 0 and the default.
        /// </summary>
        M512KB,
        M1MB,
    }

    /// <summary>
    /// The kind of a robot message row (RobotMessageTypeID).
    /// </summary>
    public enum RobotMessageType
    {
        /// <summary>
        /// Starts at 1. The members from ErrorMessage on are second names for earlier values; for
        /// example, StopReason and STOP_REASONS are both 7.
        /// </summary>
        User = 1,
        Error = 2,
        WARNING = 3,
        INFORMATION = 4,
        STATUS = 5,
        FAULT = 6,
        STOP_REASON = 7,
        NO_DEPART_REASON = 8,
        EDGE_END_REASON = 9,
        NEAR_WIRE_END_REASON = 10,
        SHUNT_REASON = 11,
        AUTO_STOP = 12,
        OperationEnd_ToBase = 13,
        OperationEnd_Edge = 14,
        OperationEnd_Near_Wire_Following = 15,
        OperationNo_Depart = 16,
        OperationCharge_Problem = 17,
        OperationShunt = 18,
        RobotWarningStop = 19,
        RobotStopAlertDue = 20,
        RobotFailure = 21,
        DepartureDisableReason = 22,
        ErrorMessage = Error,
        RobotMessage = User,
        StopReason = STOP_REASON,
        STOP_REASONS = STOP_REASON,
        AoStopReason = AUTO_STOP,
    }

    /// <summary>
    /// The perimeter wire signal the robot is set to follow.
    /// </summary>
    public enum RobotSignalType
    {
        /// <summary>
        /// None is 0 and the default.
        /// </summary>
        None = 0,
        A = 1,
        B = 2,
        C = 3,
    }

    /// <summary>
    /// Robot family codes, as the robot sends them back in its configuration reply. Find_robot
    /// tries the families in this order; Unknown (0) is no robot.
    /// </summary>
    public enum RobotType
    {
        /// <summary>
        /// The value 8 is unused: Ate is 7 and XT is 9. None is a second name for Unknown, so both
        /// are 0.
        /// </summary>
        Unknown = 0,
        RS = 1,
        RC = 2,
        RX = 3,
        RK = 4,
        RT = 5,
        RQ = 6,
        None = Unknown,
        Ate = 7,
        XT = 9,
        Hybrid = 10,
        G = 11,
        PRO = 12,
        ERGO = 13,
        Seth = 14,
        PF400 = 15,
        H624 = 16,
        H922 = 17,
        AutoGamma = 18,
        HORIZON = 19,
        TERMINATOR = 20,
        SAVO = 21,
        TOKA = 22,
        OROCHI = 23,
        M2 = 24,
        LM2500_US = 25,
        RX2 = 26,
        Mega3 = 27,
        MK1 = 28,
        Mega = 29,
        DDRideOn = 30,
        JetXL = 31,
        InstrumentRack = 32,
        Cpop = 33,
        Prs = 34,
        Batmobile = 35,
        Bat08The24V7AH = 36,
        Drarilor = 37,
    }

    public enum StopReasons
    {
        /// <summary>
        /// No_error is 0 and the default.
        /// </summary>
        No_error = 0,
        Mechanical = 1,
    }

    public enum TestMode
    {
        /// <summary>
        /// Regular and Testing are second names for Auto, which is 0, so comparing with any of the
        /// three gives the same result.
        /// </summary>
        Auto,
        Debug,
        Fail_debug,
        Cycle,
        Simulation,
        Write_data,
        Regular = Auto,
        Testing = Auto,
    }

    /// <summary>
    /// State of a test, a command or a parameter result. Pass and Fail are a command's or a
    /// parameter's result, which moves on to its next command; Passed and Failed end the test.
    /// Pass is 1, the value a state result reads as passed. The second names are the same states
    /// as the code spells them in places.
    /// </summary>
    public enum TestState
    {
        /// <summary>
        /// Members after Fail count up from 3: Init is 3, Passed is 6, Failed is 7 and Deminimized
        /// is 22. The names from TestFailed on add no new values, so TestFailed == Failed is true.
        /// </summary>
        None = 0,
        Pass = 1,
        Fail = 2,
        Init,
        Pending,
        Running,
        Passed,
        Failed,
        Skipped,
        Canceled,
        Aborted,
        Stopped,
        Timeout,
        SafetyEvent,
        Exception,
        DeviceNotResponse,
        DeviceDisconnected,
        BITStoped,
        BIT_WAIT,
        WAIT_FOR_CYCLE,
        End,
        Unknown,
        Deminimized,
        TestFailed = Failed,
        Testing = Running,
        Run = Running,
        Skiped = Skipped,
        TestCanceled = Canceled,
        CANCELED = Canceled,
        TestStoped = Stopped,
        STOPPED = Stopped,
        TestTimedout = Timeout,
        TIMEOUT = Timeout,
        SaftyEvent = SafetyEvent,
        TestExpection = Exception,
        Error = Exception,
        DONE = End,
        PASS = Pass,
    }

    public enum UserConfirmVersionType
    {
        /// <summary>
        /// Its single member, General, is 0 and the default.
        /// </summary>
        General,
    }

    /// <summary>
    /// Signed-in user's role. Values rise with the rights, so CheckUserTypeValidation compares
    /// them by number.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// Values run from None at 0 to Admin at 21. A role inserted mid-list would shift every
        /// later role up by one and change its rank in number comparisons.
        /// </summary>
        None = 0,
        User,
        Operator,
        Dealer,
        RepairCenter,
        CustomerService,
        Production,
        Factory,
        RoboTestProductionTester,
        RoboTestProductionLine,
        RoboTestProductionTec,
        RoboTestAlphaUS,
        RoboTestAutomation,
        Shift_Manager,
        ProductionManager,
        BetaTester,
        RoboTestSWAdmin,
        MTDRND,
        RoboticsCloud,
        VELTEVEXSupport,
        VELTEVEXDeveloper,
        Admin,
    }

    /// <summary>
    /// Zone of a mowing operation. A robot's raw zone byte is shifted by 2 into these values.
    /// </summary>
    public enum Zones
    {
        /// <summary>
        /// Stucked is 0 and Align is 1. Zone1 is 2, its four subzones are 3 to 6, Zone2 is 7 and
        /// Zone3 is 8.
        /// </summary>
        Stucked = 0,
        Align = 1,
        Zone1 = 2,
        Subzone1,
        Subzone2,
        Subzone3,
        Subzone4,
        Zone2,
        Zone3,
    }
}
