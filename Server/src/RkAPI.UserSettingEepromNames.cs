using Newtonsoft.Json;
using Server;
using System;
using System.Linq;

namespace Server

{
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// Every member except NUMBER has an explicit value, so moving lines changes no id.
        /// Changing a number changes which setting in the mower's memory that name addresses. The
        /// underlying type is int. Casting any int gives a value of this type even when no member
        /// has it, so a value read from the mower needs Enum.IsDefined or a range check before it
        /// is handled as a known setting. C# allows two members to share a value, and ToString may
        /// then return either name. Every id here is unique, and a new member must keep it that
        /// way.
        /// </summary>
        public enum UserSettingEepromNames
        {
            /// <summary>
            /// 0xFFFF is 65535, the largest unsigned 16-bit value and far above the highest real id
            /// 779, so it cannot coincide with a setting. It is listed first but has an explicit
            /// value, so it does not shift the numbering of DUMMY or any later member.
            /// </summary>
            API_EEPROM_PARAM_ID_NOT_SET = 0xFFFF,
            /// <summary>
            /// default(UserSettingEepromNames) is 0, so an unassigned field or array element of
            /// this type reads as DUMMY, not NOT_SET. A check for NOT_SET alone will pass such a
            /// slot through as the DUMMY id.
            /// </summary>
            API_EEPROM_PARAM_ID_DUMMY                                                = 0, //!< Dummy value, Not initialized yet
            /// <summary>
            /// The ON_OFF entries are spread over the range, and their suffix says nothing about
            /// their id: 1 is 1, 2 to 4 are 39 to 41, 5 is 595, 6 and 7 are 601 and 602, 8 is 469,
            /// 9 is 410, 10 is 77, 11 is 329, 12 is 545, 13 is 603 and 14 is 424. As members they
            /// still occupy these numbers, so no new setting may take them.
            /// </summary>
            API_EEPROM_PARAM_ID_ON_OFF_1                                             = 1, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_DRIVE_CONFIGURATION                                  = 2, //!< Drive. Refer to API_DRIVE_CONFIGURATION_BITMAP_T
            API_EEPROM_PARAM_ID_ENABLE_SD_CARD                                       = 3, //!< Debug. SD card
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_X                          = 4, //!< Devices. Acceleration
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_Y                          = 5, //!< Devices. Acceleration
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_Z                          = 6, //!< Devices. Acceleration
            API_EEPROM_PARAM_ID_ENABLE_BLUETOOTH                                     = 7, //!< Bluetooth communication
            API_EEPROM_PARAM_ID_SYSTEM_RESET_COUNTER                                 = 8, //!< SYSTEM. System reset counter for parasoft hw exception test
            API_EEPROM_PARAM_ID_WATCHDOG_LAST_REASON                                 = 9, //!< System. Watchdog reset reason from BUC.  Refer to WATCHDOG_LAST_REASON_T
            API_EEPROM_PARAM_ID_DS_BLE_RSSI_WIRE_ACQUISITION_THR                     = 10, //!< BLE RSSI Threshold for molebro. when RSSI value is over level then BWD mvoement always performed.
            /// <summary>
            /// Main-zone meter and feet distances are neighbours (11 and 12). The subzone entry
            /// points below are grouped by unit instead.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_METER_ZONE_MAIN                        = 11, //!< EDGE. zone main edge following distance, Meter
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_FEET_ZONE_MAIN                         = 12, //!< EDGE. zone main edge following distance, Feet
            /// <summary>
            /// Subzone k in meters is 12 + k and in feet is 16 + k, so a subzone's feet id is its
            /// meter id + 4. Subzone 3 is 15 in meters and 19 in feet.
            /// </summary>
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1       = 13, //!< EDGE. Zone main subzone 1 entry point distance, Meter
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2       = 14, //!< EDGE. Zone main subzone 2 entry point distance, Meter
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3       = 15, //!< EDGE. Zone main subzone 3 entry point distance, Meter
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4       = 16, //!< EDGE. Zone main subzone 4 entry point distance, Meter
            /// <summary>
            /// Feet run for subzones 1 to 4, each 4 above the meter id of the same subzone.
            /// </summary>
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_1        = 17, //!< EDGE. Zone main subzone 1 entry point distance, Feet
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_2        = 18, //!< EDGE. Zone main subzone 2 entry point distance, Feet
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_3        = 19, //!< EDGE. Zone main subzone 3 entry point distance, Feet
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_4        = 20, //!< EDGE. Zone main subzone 4 entry point distance, Feet
            /// <summary>
            /// Zone main and subzones 1 to 4 take five consecutive ids, so subzone k is 21 + k and
            /// subzone 4 is 25. The zone A and B variants are 436 and 437, outside this run, so
            /// arithmetic from this base cannot reach them.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN             = 21, //!< Scan. verify current distance for enable, Zone main
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_1   = 22, //!< Scan. verify current distance for enable, Zone main subzone 1
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_2   = 23, //!< Scan. verify current distance for enable, Zone main subzone 2
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_3   = 24, //!< Scan. verify current distance for enable, Zone main subzone 3
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_4   = 25, //!< Scan. verify current distance for enable, Zone main subzone 4
            /// <summary>
            /// Same five-id layout as the enable distances: subzone k is 26 + k. Zone A and B
            /// tangent distances are at 438 and 439.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN            = 26, //!< Scan. verify tangent distance, Zone main
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_1  = 27, //!< Scan. verify tangent distance, Zone main subzone 1
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_2  = 28, //!< Scan. verify tangent distance, Zone main subzone 2
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_3  = 29, //!< Scan. verify tangent distance, Zone main subzone 3
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_4  = 30, //!< Scan. verify tangent distance, Zone main subzone 4
            API_EEPROM_PARAM_ID_WIRE_LINEAR_AMPLITUDE_MAX_USER_ZONE_MAIN             = 31, //!< WIRE. Linear Amplitude maximum value adjustment, User
            API_EEPROM_PARAM_ID_BATTERY_VOLT_DS_SEARCH_THRESHOLD                     = 32, //!< Battery threshold before charging
            API_EEPROM_PARAM_ID_ZONE_ACTIVE                                          = 33, //!< Zones. Refer to PROGRAM_ZONE_BITS_T
            /// <summary>
            /// Subzone k is 34 + k. Zone A and B patterns are at 440 and 441.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN                      = 34, //!< Scan in motion. Zone main mow pattern
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_1            = 35, //!< Scan in motion. Zone main subzone 1 mow pattern
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_2            = 36, //!< Scan in motion. Zone main subzone 2 mow pattern
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_3            = 37, //!< Scan in motion. Zone main subzone 3 mow pattern
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_4            = 38, //!< Scan in motion. Zone main subzone 4 mow pattern
            /// <summary>
            /// ON_OFF 2 to 4 fill 39 to 41, so CHARGER_CURRENT_SUPPLY_ZONE_MAIN follows at 42. The
            /// ids after the subzone patterns are not contiguous with any zone group.
            /// </summary>
            API_EEPROM_PARAM_ID_ON_OFF_2                                             = 39, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ON_OFF_3                                             = 40, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ON_OFF_4                                             = 41, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_CHARGER_CURRENT_SUPPLY_ZONE_MAIN                     = 42, //!< DS. This is what your charger can supply: 0=20A, 1=30A, 2=40A.
            API_EEPROM_PARAM_ID_EDGE_TERMINATE_TYPE_ZONE_MAIN                        = 43, //!< Edge [meter], edge mow terminate type, zone main.
            /// <summary>
            /// Left and right coil maxima are neighbours, left first. The no-signal thresholds at
            /// 49 and 50 follow the same order.
            /// </summary>
            API_EEPROM_PARAM_ID_MAX_WIRE_SIGNAL_LEFT                                 = 44, //!< Max wire signal for left coil
            API_EEPROM_PARAM_ID_MAX_WIRE_SIGNAL_RIGHT                                = 45, //!< Max wire signal for right coil
            /// <summary>
            /// The learned maximum is 46, while the user-set maximum for the same zone is 31.
            /// </summary>
            API_EEPROM_PARAM_ID_WIRE_LINEAR_AMPLITUDE_MAX_LEARN_ZONE_MAIN            = 46, //!< WIRE. Linear Amplitude maximum value adjustment, Zone main
            /// <summary>
            /// No member has id 47 or 48, so this is 49. A loop from 0 to NUMBER meets such values
            /// with no name.
            /// </summary>
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_LEFT                                  = 49, //!< Threshold for left coil to make sure no wire signal
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_RIGHT                                 = 50, //!< Threshold for right coil to make sure no wire signal
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_INTERFERENCE_COUNT_MAX                   = 51, //!< WIRE INTERFERENCE. count max
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_INTERFERENCE_COUNT_MIN                   = 52, //!< WIRE INTERFERENCE. count min
            /// <summary>
            /// Formula B for the same gain equation is at 481, not next to this id.
            /// </summary>
            API_EEPROM_PARAM_ID_WIRE_GAIN_FORMULA_A                                  = 53, //!< WIRE Gain, Formula A coefficient, optimized for 60HZ/70H for Feet/Meter
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_GAIN                                  = 54, //!< WIRE Gain, value when no wire signal is detected
            API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP                                    = 55, //!< ALT, debug. Refer to API_DEBUG_MISC_BITMAP_T
            /// <summary>
            /// The left mow motor counterpart is 361. The drive motor off currents are 380 for left
            /// and 590 for right, so left and right are never neighbours in these pairs.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_MOTOR_R_OFF_CURRENT                              = 56, //!< MOW. AD value of current for motor to stop (after U5 divider)
            /// <summary>
            /// Subzone k is 57 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN                 = 57, //!< SCAN in motion. Scan in motion performance for Main zone
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_1       = 58, //!< SCAN in motion. Scan in motion performance for Main zone subzone 1
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_2       = 59, //!< SCAN in motion. Scan in motion performance for Main zone subzone 2
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_3       = 60, //!< SCAN in motion. Scan in motion performance for Main zone subzone 3
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_4       = 61, //!< SCAN in motion. Scan in motion performance for Main zone subzone 4
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_AMPLITUDE_MAX             = 62, //!< EDGE. Edge following wire near distance max wire signal threshold, Value
            /// <summary>
            /// Subzone k is 62 + k. These names omit ZONE_MAIN before SUBZONE, unlike most zone
            /// groups. The matching maximum track numbers are at 282 to 286, so a maximum id is its
            /// minimum id + 219: 63 + 219 = 282 and 67 + 219 = 286.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_ZONE_MAIN    = 63, //!< EDGE. Edge following wire near minimal track number, Zone main
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_1    = 64, //!< EDGE. Edge following wire near minimal track number, Zone main subzone 1
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_2    = 65, //!< EDGE. Edge following wire near minimal track number, Zone main subzone 2
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_3    = 66, //!< EDGE. Edge following wire near minimal track number, Zone main subzone 3
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_4    = 67, //!< EDGE. Edge following wire near minimal track number, Zone main subzone 4
            API_EEPROM_PARAM_ID_EXTERNAL_DS_PASSAGE_DISTANCE_ZONE_MAIN               = 68, //!< External DS. Passage distance after external DS detection, Zone main
            API_EEPROM_PARAM_ID_DS_SIGNAL_DETECT_DISTANCE                            = 69, //!< DS. Distance from DS signal to passage over DS
            /// <summary>
            /// Subzone k is 69 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN                    = 70, //!< Enable/disable perimeter island, Zone main
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_1          = 71, //!< Enable/disable perimeter island, Zone main subzone 1
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_2          = 72, //!< Enable/disable perimeter island, Zone main subzone 2
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_3          = 73, //!< Enable/disable perimeter island, Zone main subzone 3
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_4          = 74, //!< Enable/disable perimeter island, Zone main subzone 4
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ACQUISITION_ZONE_MAIN   = 75, //!< ENABLE. Edge following near wire acquisition, Zone main
            API_EEPROM_PARAM_ID_ENABLE_WIRE_ACQUISITION_CLIFF_FALL_PROTECT           = 76, //!< ENABLE. wire acquisition protect against wire signal when robot approaching cliff
            API_EEPROM_PARAM_ID_ON_OFF_10                                            = 77, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_DISABLE_SLEEP_MODE                                   = 78, //!< Sleep mode activation, value is 1 K minites (1024)
            API_EEPROM_PARAM_ID_USER_MSG_ID                                          = 79, //!< USER_MESSAGE_INDEX_T. Anaysis. id that was ignored by user
            API_EEPROM_PARAM_ID_SYSTEM_FAILURE_ID                                    = 80, //!< FAIL_T. System
            /// <summary>
            /// Five runs of ten follow: DATE 81 to 90, DAY_COUNT 91 to 100, MINUTES 101 to 110,
            /// VOLT 111 to 120 and TIME 121 to 130. Slot k is base + k - 1, and the same slot in
            /// the next run is 10 higher, so VOLT_3 is 113 and TIME_3 is 123.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_1                              = 81, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_2                              = 82, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_3                              = 83, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_4                              = 84, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_5                              = 85, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_6                              = 86, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_7                              = 87, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_8                              = 88, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_9                              = 89, //!< Battery. Run time date 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_10                             = 90, //!< Battery. Run time date 1 - 10
            /// <summary>
            /// DAY_COUNT_k is 90 + k, ten above DATE_k.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_1                         = 91, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_2                         = 92, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_3                         = 93, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_4                         = 94, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_5                         = 95, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_6                         = 96, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_7                         = 97, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_8                         = 98, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_9                         = 99, //!< Battery. Run time day count 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_10                        = 100, //!< Battery. Run time day count 1 - 10
            /// <summary>
            /// MINUTES_k is 100 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_1                           = 101, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_2                           = 102, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_3                           = 103, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_4                           = 104, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_5                           = 105, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_6                           = 106, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_7                           = 107, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_8                           = 108, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_9                           = 109, //!< Battery. Run time, minutes 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_10                          = 110, //!< Battery. Run time, minutes 1 - 10
            /// <summary>
            /// VOLT_k is 110 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_1                              = 111, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_2                              = 112, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_3                              = 113, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_4                              = 114, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_5                              = 115, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_6                              = 116, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_7                              = 117, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_8                              = 118, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_9                              = 119, //!< Battery. Run time, Volt 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_10                             = 120, //!< Battery. Run time, Volt 1 - 10
            /// <summary>
            /// TIME_k is 120 + k. All five fields of slot k share the last digit of their ids, with
            /// slot 10 ending in 0.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_1                              = 121, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_2                              = 122, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_3                              = 123, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_4                              = 124, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_5                              = 125, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_6                              = 126, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_7                              = 127, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_8                              = 128, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_9                              = 129, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_10                             = 130, //!< Battery. Run time, time 1 - 10
            API_EEPROM_PARAM_ID_ENABLE_DEBUG_ROBOT_OPERATION                         = 131, //!< Robot. SM usage. Enable debug robot operation cycles
            API_EEPROM_PARAM_ID_ROBOT_OPERATION_CYCLE_ID                             = 132, //!< Robot. SM usage. Robot operation level 1 cycle id
            /// <summary>
            /// Drive and mow overcurrent each use two ids, a current at 133 and 136 and a time at
            /// 134 and 137. Both limits of one motor group sit together.
            /// </summary>
            API_EEPROM_PARAM_ID_DRIVE_OVERCURRENT_CURRENT                            = 133, //!< Drive. AD value of current (after U5 divider) above which overcurrent is detected
            API_EEPROM_PARAM_ID_DRIVE_OVERCURRENT_TIME                               = 134, //!< Drive. Time in msec above which overcurrent is reported
            API_EEPROM_PARAM_ID_MOW_CONFIGURATION                                    = 135, //!< MOW. Refer to API_MOW_CONFIG_BITMAP_T
            API_EEPROM_PARAM_ID_MOW_OVERCURRENT_CURRENT                              = 136, //!< MOW. AD value of current (after U5 divider) above which overcurrent is detected
            API_EEPROM_PARAM_ID_MOW_OVERCURRENT_TIME                                 = 137, //!< MOW. Time in msec above which overcurrent is reported
            API_EEPROM_PARAM_ID_MOW_MOTOR_STOP_TIME_SAFETY_SENSOR                    = 138, //!< MOW. Robot mow motor stop time after safety sensor pressed.
            API_EEPROM_PARAM_ID_ENABLE_MOW                                           = 139, //!< MOW. Enable. (Mow deck removal test, disables moving blades)
            API_EEPROM_PARAM_ID_SD_CARD_FILE_COUNTER                                 = 140, //!< Debug. SD Card file counter value for logger file
            API_EEPROM_PARAM_ID_BATTERY_REST_ERROR_MAX_THRESHOLD                     = 141, //!< Battery. Rest error threshold, maximum charging time in sec
            API_EEPROM_PARAM_ID_PROGRAM_SCHEDULER_VALIDATION_STATUS                  = 142, //!< Program. Scheduler start time and end time time after validation (correct time sequence). Refer TIME_SCHEDULER_VALIDATION_STATUS_STATUS_T
            API_EEPROM_PARAM_ID_BATTERY_REST_TEMPERATURE_MIN                         = 143, //!< Battery. Rest temperature minimal value to rest battery
            API_EEPROM_PARAM_ID_BATTERY_REST_TEMPERATURE_MAX                         = 144, //!< Battery. Rest temperature maximal value to rest battery
            API_EEPROM_PARAM_ID_MONITOR_SHUNT_CONTROL_STOP_CONDITION_MASK            = 145, //!< Mow. Settings to stop motor speed ramp up process. See API_MONITOR_SHUNT_CONTROL_BITMAP_T
            API_EEPROM_PARAM_ID_BUMPER_ASSEMBLED_TIME_FILTER                         = 146, //!< Noise removing robot assebly (moving piece of plastic) filter
            API_EEPROM_PARAM_ID_ENABLE_STOP_BUTTON                                   = 147, //!< Switch. Disables stop button on mainboard/UI
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_AUTO_INCREASE_TRACK_NUMBER  = 148, //!< EDGE. Edge following wire near auto increase track number, when reach limitation...
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_NEAR_WIRE_PROBLEM_WIRE_CROSS_DETECT_DISTANCE_MAX  = 149, //!< EDGE. Edge following near wire problem distance (not cross yet, but wire disappears on edge follow) max. distance to detect problem on robot edge.
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_NEAR_WIRE_PROBLEM_WIRE_CROSS_DETECT_COUNT_MAX    = 150, //!< EDGE. Edge following wire near problem wire count max, when reach return back (wire not reached) ...
            API_EEPROM_PARAM_ID_SOFTWARE_VERSION_RELEASE_ID_MINOR                    = 151, //!< Robot software release counter in minor coding zone
            API_EEPROM_PARAM_ID_ENABLE_WIRE_GAIN_SIGNAL_TYPE_COMPENSATION            = 152, //!< Calculation. Wire gain equation take current wire signal type into account
            API_EEPROM_PARAM_ID_ENABLE_MOW_HEIGHT_UI_SCREEN                          = 153, //!< Mow. Allow or doesn't allow to enter MOW height menu on Android UI, used during long testing and production
            /// <summary>
            /// Other bumper detect times are left 184, front 383, right 520, rear 521 and wire
            /// follow 613, so bumper timing ids are not grouped.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_DETECT_TIME_FOLLOW_WIRE_BACKWARD              = 154, //!< Bumper detection time for back-docking.  Ignore inner bumpers longer than this value.
            /// <summary>
            /// Sunday comes first. With days numbered 0 for Sunday to 6 for Saturday, the id is 155
            /// + day, so Wednesday (3) is 158. Numbering Monday as 0 would shift every day by one
            /// id.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY                       = 155, //!< Enable zone mowing. Run program zone selection in Sunday
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_MONDAY                       = 156, //!< Enable zone mowing. Run program zone selection in monday
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_TUESDAY                      = 157, //!< Enable zone mowing. Run program zone selection in tuesday
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_WEDNESDAY                    = 158, //!< Enable zone mowing. Run program zone selection in wednesday
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_THURSDAY                     = 159, //!< Enable zone mowing. Run program zone selection in thursday
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_FRIDAY                       = 160, //!< Enable zone mowing. Run program zone selection in friday
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SATURDAY                     = 161, //!< Enable zone mowing. Run program zone selection in saturday
            /// <summary>
            /// Enable flags for periods 1 and 2 are 162 and 163. The FROM and TO ids below are
            /// grouped by field, not by period: period n starts at 163 + n and ends at 165 + n, so
            /// period 2 uses 165 and 167.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_1                         = 162, //!< Enable active mow hours. Note, value zero is OFF
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_2                         = 163, //!< Enable active mow hours. Note, value zero is OFF
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_FROM                           = 164, //!< Active hours mowing period [hhmm]. Value in minutes. Zero sets value to OFF.
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_FROM                           = 165, //!< Active hours mowing period [hhmm]. Value in minutes. Zero sets value to OFF.
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_TO                             = 166, //!< Active hours mowing period [hhmm]. Value in minutes. Zero sets value to OFF.
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_TO                             = 167, //!< Active hours mowing period [hhmm]. Value in minutes. Zero sets value to OFF.
            API_EEPROM_PARAM_ID_ENABLE_EDGE_ZONE_MAIN                                = 168, //!< Robot main mow zone. Enable zone 1 using start-end zone parameters
            API_EEPROM_PARAM_ID_REAL_TIME_CLOCK                                      = 169, //!< RTC. Real time clock time stamp.
            API_EEPROM_PARAM_ID_FIRST_OPERATION_DATE                                 = 170, //!< Battery time test.
            API_EEPROM_PARAM_ID_DATE                                                 = 171, //!< Obsolete. Date value, year date
            API_EEPROM_PARAM_ID_DAY_COUNT                                            = 172, //!< Battery time test. Day count. Starts from 0
            API_EEPROM_PARAM_ID_LIFT_DETECT_TIME                                     = 173, //!< Lift. Time during which proximity sensors must be detected to detect lift
            API_EEPROM_PARAM_ID_LIFT_DETECT_THRESHOLD_OFFSET                         = 174, //!< Lift. Threshold offset from threshold level to detect lift
            API_EEPROM_PARAM_ID_MOBILE_DEVICE_APP_IN_USE                             = 175, //!< UI. Mobile device application is in use
            API_EEPROM_PARAM_ID_PROGRAM_DS_DEPART_TEMPERATURE_MIN                    = 176, //!< Temperature minimum allowing DS departure
            API_EEPROM_PARAM_ID_ENABLE_DS_DEPART_TEMPERATURE_LIMIT                   = 177, //!< DS. Enable cold temperature DS departure limitation
            API_EEPROM_PARAM_ID_ROBOT_WORK_TIME_TOTAL                                = 178, //!< Mow.
            API_EEPROM_PARAM_ID_BATTERY_CYCLE_NUMBER                                 = 179, //!< Battery. Battery cycle number.
            API_EEPROM_PARAM_ID_ENABLE_DEMO                                          = 180, //!< Demo. Enable internal demo scenario
            API_EEPROM_PARAM_ID_ENABLE_AUDIO                                         = 181, //!< DEBUG. disables internal audio (interferes with tuning procedures)
            API_EEPROM_PARAM_ID_SOFTWARE_CONFIGURATION                               = 182, //!< Robot. Refer to API_SWCFG_BITMAP_T
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TURBO_ENABLE                             = 183, //!< Mow. Enable turbo mowing mode
            /// <summary>
            /// Left is 184. Front, right and rear are 383, 520 and 521. The axis-ratio variants at
            /// 566 to 569 run front, left, right, rear.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_LEFT_DETECT_TIME                              = 184, //!< Bumper detection time left
            API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT                                    = 185, //!< Alt. Enable anti-theft detection
            API_EEPROM_PARAM_ID_ANTI_THEFT_DETECT                                    = 186, //!< Obsolete. Alt. Events data collection state bit map. Refer to ANTI_THEFT_DETECT_T
            API_EEPROM_PARAM_ID_ACCELEROMETER_DEVICE_TYPE                            = 187, //!< Accelerometer device id. Refer to DEVICE_ID_T
            API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK                                    = 188, //!< Debug. Id as child lock protection to disable settings changes
            API_EEPROM_PARAM_ID_FINAL_TEST_MAINBOARD_TEST_PERFORM                    = 189, //!< Final test performed by manufacturer
            /// <summary>
            /// Seven runs of ten for stop events: DATE 190, TIME 200, NUMBER 210, COUNT 220, TYPE
            /// 230, ZONE 240 and DAY_COUNT 250. Field f of event k is base + k - 1, so event 7 has
            /// TYPE 236 and ZONE 246. All seven fields of one event share the last digit of their
            /// ids.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_1                   = 190, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_2                   = 191, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_3                   = 192, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_4                   = 193, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_5                   = 194, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_6                   = 195, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_7                   = 196, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_8                   = 197, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_9                   = 198, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_10                  = 199, //!< Events. Write both permanent operation stops * 10.
            /// <summary>
            /// TIME_k is 199 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_1                   = 200, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_2                   = 201, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_3                   = 202, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_4                   = 203, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_5                   = 204, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_6                   = 205, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_7                   = 206, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_8                   = 207, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_9                   = 208, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_10                  = 209, //!< Events. Write both permanent operation stops * 10.
            /// <summary>
            /// NUMBER_k is 209 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_1                 = 210, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_2                 = 211, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_3                 = 212, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_4                 = 213, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_5                 = 214, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_6                 = 215, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_7                 = 216, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_8                 = 217, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_9                 = 218, //!< Events. Write both permanent operation stops * 10.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_10                = 219, //!< Events. Write both permanent operation stops * 10.
            /// <summary>
            /// COUNT_k is 219 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_1                  = 220, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_2                  = 221, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_3                  = 222, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_4                  = 223, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_5                  = 224, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_6                  = 225, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_7                  = 226, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_8                  = 227, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_9                  = 228, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_10                 = 229, //!< Events. Event count.  Calculated in PC and provided in EEPROM and Bluetooth
            /// <summary>
            /// TYPE_k is 229 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_1                   = 230, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_2                   = 231, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_3                   = 232, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_4                   = 233, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_5                   = 234, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_6                   = 235, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_7                   = 236, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_8                   = 237, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_9                   = 238, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_10                  = 239, //!< Events. Event type 1-10.  See SYSTEM_OPERATION_STOP_EVENT_TYPE_T
            /// <summary>
            /// ZONE_k is 239 + k. The zone codes 0 to 4 follow the same main-then-subzone-1-to-4
            /// order as the per-zone id runs, so code z maps, for example, to scan enable distance
            /// 21 + z.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_1                   = 240, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_2                   = 241, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_3                   = 242, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_4                   = 243, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_5                   = 244, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_6                   = 245, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_7                   = 246, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_8                   = 247, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_9                   = 248, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_10                  = 249, //!< Events. Write mow zone. 0 - main, 1 - subzone 1, 2 - subzone 2, 3- subzone 3, 4 - subzone 4
            /// <summary>
            /// DAY_COUNT_k is 249 + k, the last run before 260.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_1              = 250, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_2              = 251, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_3              = 252, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_4              = 253, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_5              = 254, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_6              = 255, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_7              = 256, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_8              = 257, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_9              = 258, //!< Events. Day count.
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_10             = 259, //!< Events. Day count.
            /// <summary>
            /// This single maximum covers all subzones. The per-subzone passage lengths are at 406
            /// to 409.
            /// </summary>
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_MAX                           = 260, //!< Subzone. Passage length maximum
            API_EEPROM_PARAM_ID_AUTOMATIC_OPERATION_SCAN_MOW_OVERCURRENT_FORWARD_MOVEMENT_SPEED  = 261, //!< Scan. Forward movement speed
            API_EEPROM_PARAM_ID_ENABLE_EXTERNAL_DS_ZONE_MAIN                         = 262, //!< External DS. Enable external DS check, ZONE main
            /// <summary>
            /// No member has id 263 or 264, so this is 265.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_BOARD_CONNECTOR_OK_ZONE_MAIN        = 265, //!< Enable/disable board connector check to make sure it is connected, Zone main
            /// <summary>
            /// No member has id 266.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_SCAN_BACK_FROM_WIRE                           = 267, //!< Scan. Backup when wire not detected after done
            /// <summary>
            /// Subzone k is 268 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN                     = 268, //!< Scan. Adjacent Garden, zone main pattern
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_1           = 269, //!< Scan. Adjacent Garden, zone main subzone 1 pattern
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_2           = 270, //!< Scan. Adjacent Garden, zone main subzone 2 pattern
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_3           = 271, //!< Scan. Adjacent Garden, zone main subzone 3 pattern
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_4           = 272, //!< Scan. Adjacent Garden, zone main subzone 4 pattern
            API_EEPROM_PARAM_ID_ENABLE_SCAN_NARROW_PASSAGE                           = 273, //!< Scan. Enable narrow passage (don't use range limitation)
            /// <summary>
            /// Subzone k is 273 + k. The ENABLE_EDGE_FOLLOW_NEAR_WIRE_ACQUISITION flag for zone
            /// main is a separate id at 75.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN               = 274, //!< Scan. Edge DS bypass near wire, zone main pattern
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_1     = 275, //!< Scan. Edge DS bypass near wire, zone main subzone 1 pattern
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_2     = 276, //!< Scan. Edge DS bypass near wire, zone main subzone 2 pattern
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_3     = 277, //!< Scan. Edge DS bypass near wire, zone main subzone 3 pattern
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_4     = 278, //!< Scan. Edge DS bypass near wire, zone main subzone 4 pattern
            API_EEPROM_PARAM_ID_ENABLE_MOVEMENT_SPEED_SLOW_NEAR_WIRE                 = 279, //!< Enable movement slow near wire
            API_EEPROM_PARAM_ID_ENABLE_SCAN_IN_MOTION_TURN                           = 280, //!< Scan. Scan in motion in DS cases
            API_EEPROM_PARAM_ID_ENABLE_EDGE_RESCUE_STUCK_ON_WIRE                     = 281, //!< ENABLE. edge rescue war rescue path, start on wire and take into account wire distance during BD
            /// <summary>
            /// Maximum counterparts of 63 to 67: each id is the minimum id + 219.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_ZONE_MAIN    = 282, //!< EDGE. Edge following wire near maximal track number, Zone main
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_1    = 283, //!< EDGE. Edge following wire near maximal track number, Zone main subzone 1
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_2    = 284, //!< EDGE. Edge following wire near maximal track number, Zone main subzone 2
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_3    = 285, //!< EDGE. Edge following wire near maximal track number, Zone main subzone 3
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_4    = 286, //!< EDGE. Edge following wire near maximal track number, Zone main subzone 4
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID                           = 287, //!< Drive. Active wire signal type id, refer to API_WIRE_SIGNAL_TYPE_T
            /// <summary>
            /// A stored 156 gives a width of 156 / 78 = 2 Hz above and below, and 780 gives 10 Hz.
            /// Values that are not multiples of 78 give fractional hertz.
            /// </summary>
            API_EEPROM_PARAM_ID_WIRE_PHASE_DETECTION_WIDTH                           = 288, //!< Robot wire phase detection width, value/78 = [Hz] wide frequencies up and down will be detected
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_SEARCH_RANGE                 = 289, //!< Search range for wire signal type in GPO prototype, it sepends on wire IF type
            /// <summary>
            /// The three phase shifts draw on one budget, so their sum, not each value, must stay
            /// within 512. For example, 200, 200 and 100 total 500 and fit, while 300 and 300
            /// already exceed it.
            /// </summary>
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_1_PHASE_SHIFT                = 290, //!< Debug. Drive. Phase shift in DAC steps for wire signal type 0-2. Total number of steps should not exceed 512
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_2_PHASE_SHIFT                = 291, //!< Debug. Drive. Phase shift in DAC steps for wire signal type 0-2. Total number of steps should not exceed 512
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_3_PHASE_SHIFT                = 292, //!< Debug. Drive. Phase shift in DAC steps for wire signal type 0-2. Total number of steps should not exceed 512
            API_EEPROM_PARAM_ID_LIFT_CONFIGURATION                                   = 293, //!< Debug, nouse. Lift sensors configuration. Refer to API_LIFT_CONFIGURATION_T
            API_EEPROM_PARAM_ID_ENABLE_TILT_SENSOR                                   = 294, //!< Tilt sensor enable.
            /// <summary>
            /// Main is 295, A 296 and B 297, then subzones 1 to 4 at 298 to 301. Subzone k is
            /// therefore 297 + k, not 295 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN                             = 295, //!< Program. Enable program zone main
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_A                                = 296, //!< Program. Enable program zone A
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_B                                = 297, //!< Program. Enable program zone B
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_1                   = 298, //!< Program. Enable program zone main subzone 1
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_2                   = 299, //!< Program. Enable program zone main subzone 2
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_3                   = 300, //!< Program. Enable program zone main subzone 3
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_4                   = 301, //!< Program. Enable program zone main subzone 4
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_INVALID_RETRY_NUMBER                     = 302, //!< WIRE. wire signal invalid retry number for FFT issue
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_INVALID_RETRY_WAIT_TIME                  = 303, //!< WIRE. wire signal invalid retry waiting time for FFT issue
            /// <summary>
            /// No member has id 304.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_GSM                                           = 305, //!< Enable GSM Modem
            API_EEPROM_PARAM_ID_GSM_MSG_ROBOT_OPERATION_DATA_MODE                    = 306, //!< GSM message mode for robot operation data
            API_EEPROM_PARAM_ID_ENABLE_GSM_ANTI_THEFT_MESSAGE                        = 307, //!< GSM anti theft alert message enable
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_STOP_MESSAGE              = 308, //!< GSM robot operation stop message enable
            API_EEPROM_PARAM_ID_ENABLE_GSM_SERVICE_EMAIL                             = 309, //!< GSM service email message enable
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_TIME_SAFETY_SENSOR             = 310, //!< system stop time after safety sensor pressed
            API_EEPROM_PARAM_ID_ENABLE_SLEEP_MODE_IMMEDIATE_ENTER                    = 311, //!< Sleep mode immediate enter after charger connection
            API_EEPROM_PARAM_ID_ENABLE_BUMPER                                        = 312, //!< Bumper enable/disable
            API_EEPROM_PARAM_ID_ENABLE_WIRE                                          = 313, //!< wire enable/disable
            API_EEPROM_PARAM_ID_DISABLE_POWER_STATES_MODE                            = 314, //!< Power states mode activation
            API_EEPROM_PARAM_ID_ENABLE_REAR_BUMPER                                   = 315, //!< Rear bumper
            API_EEPROM_PARAM_ID_MOW_RPM                                              = 316, //!< Mow RPM set
            /// <summary>
            /// No member has id 317, 318 or 319.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_LIFT_SENSOR                                   = 320, //!< Enabled lift sensors
            API_EEPROM_PARAM_ID_ENABLE_WIRE_SIGNAL_TYPE_LEARN                        = 321, //!< Enabled wire signal type learn process
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_VALID_AMPLITUDE                          = 322, //!< Wire signal valid amplitude threshold, value < good, because number of samples is higher. In GPO options, amplitude is used in all locations
            API_EEPROM_PARAM_ID_ENABE_SCAN_IN_BOTH_DIRECTIONS                        = 323, //!< Scan. Bifurcation // SubZone exit. Enable perimeter wire follow on both directions
            API_EEPROM_PARAM_ID_FORWARD_MOVEMENT_SPEED                               = 324, //!< Forward movement speed
            API_EEPROM_PARAM_ID_ENABLE_DEBUG_LED                                     = 325, //!< Debug. Enable debug leds operation
            /// <summary>
            /// Besides 0, which turns detection off, only values above 60 are allowed, so 55 is
            /// neither off nor a permitted threshold.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_OVERHEAT_TEMPERATURE                             = 326, //!< MOW. Temperature in Celsium above which overheat is reported. Value 0 disables mow overheat detection, due to safety limitations overheat temperature shall exceed 60C
            API_EEPROM_PARAM_ID_ENABLE_TEST_ALT                                      = 327, //!< Enable testing
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_AFTER_TURN_TIME                          = 328, //!< Edge. Time for robot to proceed after turn until wire found
            API_EEPROM_PARAM_ID_ON_OFF_11                                            = 329, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ENABLE_DRIVE_DRIVER_FAULT_DETECT                     = 330, //!< Drive. Enable Drive Driver Fault Detect
            API_EEPROM_PARAM_ID_ENABLE_MOW_DRIVER_FAULT_DETECT                       = 331, //!< MOW. Enable MOW Driver Fault Sense Signal
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_DEAD_THRESHOLD                      = 332, //!< Battery. Capacity threshold in % for deep discharge
            API_EEPROM_PARAM_ID_ANTI_THEFT_LOCK_ACTIVATE_TIME                        = 333, //!< Anti. theft lock activate time in seconds after alert
            /// <summary>
            /// Right tilt is the next id, 335. The minimum tilt angle for compensation is at 490.
            /// </summary>
            API_EEPROM_PARAM_ID_DRIVE_TILT_LEFT_COMPENSATION_INTENSITY               = 334, //!< Drive. tilt sensor compensation intensity for left tilt
            API_EEPROM_PARAM_ID_DRIVE_TILT_RIGHT_COMPENSATION_INTENSITY              = 335, //!< Drive. tilt sensor compensation intensity for right tilt
            API_EEPROM_PARAM_ID_NEAR_WIRE_LINEAR_AMPLITUDE                           = 336, //!< Debug. Adjustable parameter instead of const inside code
            API_EEPROM_PARAM_ID_EDGE_STATE_FOLLOW_WIRE_NEAR_WIRE_FORCE_ENABLE        = 337, //!< ENABLE. Edge following wire near wire force enable for DS modifications
            API_EEPROM_PARAM_ID_ENABLE_FRONT_WHEEL_ODOMETER                          = 338, //!< Enable front wheel odometer
            API_EEPROM_PARAM_ID_SCAN_LEG_DISTANCE_MIN                                = 339, //!< Scan. Minimal distance for one zone leg
            API_EEPROM_PARAM_ID_SCAN_ROBOT_RESCUE_END_LEG_DISTANCE_MIN               = 340, //!< ENABLE. Edge state robot rescue movement ending of new leg minimal distance
            API_EEPROM_PARAM_ID_SCAN_LEG_DISTANCE_SMALL_AREA_COUNT_EDGE_RESCUE       = 341, //!< ENABLE. Number of legs in small area count limitation
            API_EEPROM_PARAM_ID_ROBOT_MODEL_ID                                       = 342, //!< NVM. Robot model ID (read only in EEPROM).  Set MPN in microcontroller flash. Refer to ROBOT_MODEL_ID_T.  0 - ERROR, MPN not set, other info limitations static robot cfg denied
            API_EEPROM_PARAM_ID_CHARGE_VOLTAGE_DETECT_TIME                           = 343, //!< Charging. Useful for ramp ups.  Time in sec to be in charging state in order to start charging
            API_EEPROM_PARAM_ID_FINAL_TEST_MAINBOARD_IN_CIRCUIT_TEST_PERFORM         = 344, //!< FInal test. ICT test performend by manufacturer
            API_EEPROM_PARAM_ID_BATTERY_VOLT_DEAD_THRESHOLD                          = 345, //!< Battery. Volt threshold for deep discharge
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_LOW_THRESHOLD                       = 346, //!< Battery. Capacity threshold in % for low battery
            API_EEPROM_PARAM_ID_WIRE_INTERFERENCE_FILTER_WIRE_GAIN                   = 347, //!< WIRE. Wire interference filter wire gain to detect valid low gain wire signal near cut wire
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_FRONT_OFFSET                        = 348, //!< Edge. Front offset, edge wire follow
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_CURRENT_OFFSET                           = 349, //!< Drive. AD value of drive board ICS current sample when motor is stopped (after ICS) to compensate hardware tolerances
            API_EEPROM_PARAM_ID_BATTERY_TYPE                                         = 350, //!< Battery. Type of battery enum
            /// <summary>
            /// Low signals run forward 351, backward 352, turn left 353 and turn right 354. The
            /// high signals for forward and backward are 359 and 360, but for the turns they are
            /// 427 and 428.
            /// </summary>
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_FORWARD              = 351, //!< Front wheel odometer low signal value in forward move.  Used in limits checks
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_BACKWARD             = 352, //!< Front wheel odometer low signal value in backward move.  Used in limits checks
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_TURN_LEFT            = 353, //!< Front wheel odometer low signal value in turn left move.  Used in limits checks
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_TURN_RIGHT           = 354, //!< Front wheel odometer low signal value in turn right move.  Used in limits checks
            API_EEPROM_PARAM_ID_BATTERY_VOLT_LOW_THRESHOLD                           = 355, //!< Battery. Volt threshold for low battery
            API_EEPROM_PARAM_ID_FRONT_WHEEL_MAGNET_NUMBER                            = 356, //!< Front wheel magnet number. Can be from 8 to 12. Default is 12
            /// <summary>
            /// Right is 358. Both no-load currents share the same default of 18.
            /// </summary>
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_LEFT_CURRENT_NO_LOAD                     = 357, //!< Drive motor left current in no load movements state.  Default is 18. APIBuildConfiguration::getDriveMotorCurrentNoLoad
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_RIGHT_CURRENT_NO_LOAD                    = 358, //!< Drive motor right current in no load movements state.  Default is 18.
            /// <summary>
            /// High turn left and turn right are not 361 and 362, which hold other settings, but
            /// 427 and 428.
            /// </summary>
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_FORWARD             = 359, //!< Front wheel odometer high signal value in forward move.  Used in limits checks
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_BACKWARD            = 360, //!< Front wheel odometer high signal value in backward move.  Used in limits checks
            API_EEPROM_PARAM_ID_MOW_MOTOR_L_OFF_CURRENT                              = 361, //!< MOW. AD value of current for motor to stop (after U5 divider)
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_DISABLE_DEVICE_2                       = 362, //!< system, disable device
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_START_MESSAGE             = 363, //!< GSM robot operation start message enable
            API_EEPROM_PARAM_ID_WARMING_UP_GSM_ALERT_TIME                            = 364, //!< warming-up GSM alert time.
            /// <summary>
            /// Development ids 1 to 10 are 365 to 374 and 11 to 20 are 389 to 398. DEVELOPMENT_k is
            /// 364 + k up to 10 and 378 + k from 11.
            /// </summary>
            API_EEPROM_PARAM_ID_DEVELOPMENT_1                                        = 365, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_2                                        = 366, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_3                                        = 367, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_4                                        = 368, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_5                                        = 369, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_6                                        = 370, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_7                                        = 371, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_8                                        = 372, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_9                                        = 373, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_10                                       = 374, //!< Development Use
            API_EEPROM_PARAM_ID_ENABLE_ROBOT_BEHAVIOR_SAFE_MODE                      = 375, //!< Select robot behavior mode old or safe
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_COUNT_INVALID_COUNT_MAX                  = 376, //!< WIRE. wire in out count invalid count max for defined in refer to ROBOT_BEHAVIOR_MODE_T
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_ECONOMIC_MODE                          = 377, //!< Economic system mode
            API_EEPROM_PARAM_ID_DEMO_AUTOMATIC_OPERATION_SCAN_TIME                   = 378, //!< Automatic operation scan time for demo display purposes
            API_EEPROM_PARAM_ID_DEMO_CHARGE_TIME                                     = 379, //!< Demo system mode charge time
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_L_OFF_CURRENT                            = 380, //!< Drive motor left current for motor to stop (after U5 divider)
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_1_TURN_ANGLE                          = 381, //!< ceiling angle followed by approaching the wire. 0 is a current method
            API_EEPROM_PARAM_ID_COPROCESSOR_WIRE_SENSORS_MODE                        = 382, //!< For developement robot, no effect.  Defines co-processor in-circuit wire sensor accumulation data output
            API_EEPROM_PARAM_ID_BUMPER_FRONT_DETECT_TIME                             = 383, //!< Bumper detection time front
            /// <summary>
            /// Sensitivity setups run against their ids: setup 3 is 384, setup 2 is 478 and setup 1
            /// is 494.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_SENSITIVITY_3                    = 384, //!< Bumper press detect sensitivity setup 3
            API_EEPROM_PARAM_ID_HARD_FAULT_VALUE                                     = 385, //!< Freertos hard fault detection value
            API_EEPROM_PARAM_ID_FRONT_WHEEL_SLIPPAGE_DETECT_DISTANCE                 = 386, //!< Front wheel slippage movement distance detection
            API_EEPROM_PARAM_ID_BUMPER_DETECT_THRESHOLD                              = 387, //!< Bumper movement robot specific noise detection threshold
            API_EEPROM_PARAM_ID_BUMPER_UNDETECT_THRESHOLD                            = 388, //!< Bumper movement robot specific noise undetect (must go pressed) threshold
            /// <summary>
            /// Second block of development ids: DEVELOPMENT_k is 378 + k here.
            /// </summary>
            API_EEPROM_PARAM_ID_DEVELOPMENT_11                                       = 389, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_12                                       = 390, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_13                                       = 391, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_14                                       = 392, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_15                                       = 393, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_16                                       = 394, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_17                                       = 395, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_18                                       = 396, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_19                                       = 397, //!< Development Use
            API_EEPROM_PARAM_ID_DEVELOPMENT_20                                       = 398, //!< Development Use
            API_EEPROM_PARAM_ID_PROGRAM_DAY_COUNT                                    = 399, //!< Program day count since installation, counted at S4
            API_EEPROM_PARAM_ID_PROGRAM_FORCE_EDGE_DAY_NUMBER                        = 400, //!< Program day count to force edge mow, zero value disabled
            API_EEPROM_PARAM_ID_PROGRAM_SETUP_DAY                                    = 401, //!< Scheduler day selection. Refer to TIME_DAY_T
            API_EEPROM_PARAM_ID_LIFT_PRESS_DETECT_THRESHOLD_OFFSET                   = 402, //!< Lift. Threshold offset from threshold level to detect if robot has been lifted and place back to charge station accidentally
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_MAX_DISTANCE                    = 403, //!< Edge. Follow wire backward movement maximum distance
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_DS_SEARCH_THRESHOLD                 = 404, //!< Battery. threshold before charging. Capacity, ampere hour, AH share.
            API_EEPROM_PARAM_ID_ONE_TIME_SETUP_STAGE                                 = 405, //!< Virgin flash state during one time setup service procedure performed by manufacturer. Refer to ONE_TIME_SETUP_STAGE_T
            /// <summary>
            /// These lengths have no main-zone entry, so subzone k is 405 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_1           = 406, //!< For new subzone functionality
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_2           = 407, //!< For new subzone functionality
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_3           = 408, //!< For new subzone functionality
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_4           = 409, //!< For new subzone functionality
            API_EEPROM_PARAM_ID_ON_OFF_9                                             = 410, //!< Deprecated.  Use OFF_ON if needed
            /// <summary>
            /// From here to 423 each id has a replacement, as the comments state. The numbers stay
            /// occupied, so new settings must avoid 411 to 423.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_DS_ZONE_MAIN                                  = 411, //!< Deprecated.  Use Main and ZonesBitmap, was DS zone program area
            API_EEPROM_PARAM_ID_ENABLE_DS_ZONE_A                                     = 412, //!< Deprecated.  Use Main and ZonesBitmap, was DS zone program area
            API_EEPROM_PARAM_ID_ENABLE_DS_ZONE_B                                     = 413, //!< Deprecated.  Use Main and ZonesBitmap, was DS zone program area
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_EDGE_ZONE_MAIN                        = 414, //!< Deprecated.  Use Main and ZonesBitmap, was Edge zone program area
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_EDGE_ZONE_A                           = 415, //!< Deprecated.  Use Main and ZonesBitmap, was Edge zone program area
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_EDGE_ZONE_B                           = 416, //!< Deprecated.  Use Main and ZonesBitmap, was Edge zone program area
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN                           = 417, //!< Deprecated.  Use Main and ZonesBitmap, was Mow zone program area
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_A                              = 418, //!< Deprecated.  Use Main and ZonesBitmap, was Mow zone program area
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_B                              = 419, //!< Deprecated.  Use Main and ZonesBitmap, was Mow zone program area
            /// <summary>
            /// Main, A and B mow times are 417 to 419, so subzone k is 419 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_1                 = 420, //!< Deprecated.  Use Main and ZonesBitmap, was Mow zone minute based mow time subzone 1
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_2                 = 421, //!< Deprecated.  Use Main and ZonesBitmap, was Mow zone minute based mow time subzone 2
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_3                 = 422, //!< Deprecated.  Use Main and ZonesBitmap, was Mow zone minute based mow time subzone 3
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_4                 = 423, //!< Deprecated.  Use Main and ZonesBitmap, was Mow zone minute based mow time subzone 4
            API_EEPROM_PARAM_ID_ON_OFF_14                                            = 424, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ENABLE_BUMPER_ASSEMBLED_PREVENT_MOW_RESTART          = 425, //!< Bumper assembled prevent restart enable
            API_EEPROM_PARAM_ID_BUMPER_ASSEMBLED_3D_BUMPER_X_THRESHOLD               = 426, //!< Bumper assembled 3D threshold
            /// <summary>
            /// Continues the high signal group from 359 and 360. Turn right follows at 428.
            /// </summary>
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_TURN_LEFT           = 427, //!< Front wheel odometer high signal value in turn left move.  Used in limits checks
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_TURN_RIGHT          = 428, //!< Front wheel odometer high signal value in turn right move.  Used in limits checks
            API_EEPROM_PARAM_ID_SLIPPAGE_MOVEMENT_DIRECTION_ENABLE                   = 429, //!< Slippage movement direction enable (FALSE - togling crossing movement, TRUE - sequence crossing movement)
            API_EEPROM_PARAM_ID_BUMPER_ASSEMBLED_3D_BUMPER_YZ_THRESHOLD              = 430, //!< Bumper assembled 3D threshold YZ axis
            API_EEPROM_PARAM_ID_ENABLE_ENABLE_COPROCESSOR_SHUNT_CONTROL              = 431, //!< Enable copocessor shunt control option
            API_EEPROM_PARAM_ID_ENABLE_AUTOMATIC_OPERATION_MOW_TIME_LIMIT            = 432, //!< Automatic operation mow time limit enable
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_STATE_IGNORE                        = 433, //!< Battery capacity state ignore state detecting, should be updating in LiteDB time to time
            /// <summary>
            /// Front lift sensors run left then right (434, 435), but rear sensors at 463 and 464
            /// run right then left.
            /// </summary>
            API_EEPROM_PARAM_ID_LIFT_FRONT_LEFT_SENSOR_CALIBRATION_IDLE              = 434, //!< Lift front left sensor calibration idle threshold value
            API_EEPROM_PARAM_ID_LIFT_FRONT_RIGHT_SENSOR_CALIBRATION_IDLE             = 435, //!< Lift front right sensor calibration idle threshold value
            /// <summary>
            /// Zone A and B scan enable distances are here, not next to the zone main run at 21 to
            /// 25.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_A                = 436, //!< Scan. verify current distance for enable, Zone A
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_B                = 437, //!< Scan. verify current distance for enable, Zone B
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_A               = 438, //!< Scan. verify tangent distance, Zone A
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_B               = 439, //!< Scan. verify tangent distance, Zone B
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_A                         = 440, //!< Scan in motion. Zone A mow pattern
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_B                         = 441, //!< Scan in motion. Zone B mow pattern
            /// <summary>
            /// Main is 442, A 443, B 444, and subzone k is 444 + k. Intensity at 449 to 455 uses
            /// the same layout 7 higher, so an intensity id is its area id + 7. For example,
            /// subzone 2 area 446 pairs with intensity 453.
            /// </summary>
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN                                       = 442, //!< Robot main mow zone area value
            API_EEPROM_PARAM_ID_AREA_ZONE_A                                          = 443, //!< Robot main mow zone A area value
            API_EEPROM_PARAM_ID_AREA_ZONE_B                                          = 444, //!< Robot main mow zone B area value
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_1                             = 445, //!< Robot main mow zone subzone 1 area value
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_2                             = 446, //!< Robot main mow zone subzone 2 area value
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_3                             = 447, //!< Robot main mow zone subzone 3 area value
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_4                             = 448, //!< Robot main mow zone subzone 4 area value
            /// <summary>
            /// Same order as the area ids: main, A, B, then subzones 1 to 4.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN                          = 449, //!< Program robot main mow zone, mow intensity on grass, 0-100%
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_A                             = 450, //!< Program robot main mow zone A, mow intensity on grass, 0-100%
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_B                             = 451, //!< Program robot main mow zone B, mow intensity on grass, 0-100%
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_1                = 452, //!< Program robot main mow zone subzone 1, mow intensity on grass, 0-100%
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_2                = 453, //!< Program robot main mow zone subzone 2, mow intensity on grass, 0-100%
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_3                = 454, //!< Program robot main mow zone subzone 3, mow intensity on grass, 0-100%
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_4                = 455, //!< Program robot main mow zone subzone 4, mow intensity on grass, 0-100%
            API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_DAY                                 = 456, //!< Program Inactive days bitmap (Test purpouse)
            API_EEPROM_PARAM_ID_AREA_FORMAT                                          = 457, //!< Program Area format - square meters or acres
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_TURN_ANGLE                            = 458, //!< Edge. Approach angle to wire in DS bypass, 0 - default robot behavior.  Not implemented in original robot, 1-5 index ordering opposite  to 61-65. refer EDGE_PATH_TURN_ANGLES_T
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_CURVE_RADIUS                          = 459, //!< Edge. Approach curve radius to wire in DS bypass defined in turn angle parameter
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_BACKWARD_DISTANCE_MIN                 = 460, //!< Edge. Backward movement minimal zone in feet
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_MAX                                 = 461, //!< Battery. Capacity max, ampere hour, AH share.
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_MOVEMENT_DISTANCE_RANDOM              = 462, //!< Edge. additional BD distance when a movement ends with DS BD
            /// <summary>
            /// Rear right comes before rear left here, the reverse of the front pair at 434 and
            /// 435.
            /// </summary>
            API_EEPROM_PARAM_ID_LIFT_REAR_RIGHT_SENSOR_CALIBRATION_IDLE              = 463, //!< Lift rear right sensor calibration idle threshold value
            API_EEPROM_PARAM_ID_LIFT_REAR_LEFT_SENSOR_CALIBRATION_IDLE               = 464, //!< Lift rear left sensor calibration idle threshold value
            API_EEPROM_PARAM_ID_ENABLE_REAR_BUMPER_MOVEMENT_BACKWARD                 = 465, //!< Rear bumper movement backward
            /// <summary>
            /// No member has id 466.
            /// </summary>
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_HORIZONTAL_ANGLE           = 467, //!< Lift horizontal angle value
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_VERTICAL_ANGLE             = 468, //!< Lift vertical angle value
            API_EEPROM_PARAM_ID_ON_OFF_8                                             = 469, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_SPEED                           = 470, //!< Wire backfollow speed in motor PWM steps
            /// <summary>
            /// P, P2 and D use three consecutive ids. The backfollow speed is just before them at
            /// 470.
            /// </summary>
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_PID_P_FACTOR                    = 471, //!< Wire backfollow PID P factor
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_PID_P2_FACTOR                   = 472, //!< Wire backfollow PID P2 factor
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_PID_D_FACTOR                    = 473, //!< Wire backfollow PID D factor
            API_EEPROM_PARAM_ID_DS_DETECTION_BLE_FAR_THR                             = 474, //!< BLE RSSI Threshold for DS detection threshold calculation
            API_EEPROM_PARAM_ID_DS_DETECTION_BLE_CLOSE_THRESHOLD                     = 475, //!< BLE RSSI Threshold for DS detection in close to DS case
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_ON_WIRE_CONTROL_RLD_MAX                  = 476, //!< Follow wire forward phase RLD control limit
            /// <summary>
            /// No member has id 477.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_SENSITIVITY_2                    = 478, //!< Bumper press detect sensitivity setup 2
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_MOVEMENT_DISTANCE                     = 479, //!< Edge. Forward movement distance before making an approach DS bypass angle
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_1_CURVE_RADIUS                        = 480, //!< Edge. Turn radius in feet for DS bypass 1
            /// <summary>
            /// Formula A for the same gain equation is at 53.
            /// </summary>
            API_EEPROM_PARAM_ID_WIRE_GAIN_FORMULA_B                                  = 481, //!< WIRE Gain, Formula B coefficient, optimized for 60HZ/70H for Feet/Meter
            /// <summary>
            /// Right motor direction follows at 483. The thermistor enables at 485 and 486 use the
            /// same left-then-right order.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_MOTOR_LEFT_DIRECTION                             = 482, //!< Mow. Check left motor rotation - normal or inverted
            API_EEPROM_PARAM_ID_MOW_MOTOR_RIGHT_DIRECTION                            = 483, //!< Mow. Check right motor rotation - normal or inverted
            API_EEPROM_PARAM_ID_MOW_TIME_TOTAL                                       = 484, //!< Total mow time in minutes
            API_EEPROM_PARAM_ID_ENABLE_MOW_MOTOR_THERMISTOR_LEFT                     = 485, //!< MOW motor temperature measurement circuit enable
            API_EEPROM_PARAM_ID_ENABLE_MOW_MOTOR_THERMISTOR_RIGHT                    = 486, //!< MOW motor temperature measurement circuit enable
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_TEMPERATURE                = 487, //!< Lift trigonometric angle calculations adjustable temperature value
            API_EEPROM_PARAM_ID_ROBOT_BRAND_ID                                       = 488, //!< Robot. Brand ID. Independent from Mainboard. Refer to ROBOT_BRAND_T
            API_EEPROM_PARAM_ID_SLOPE_DETECT_THRESHOLD                               = 489, //!< Edge. Edge detection threshold for slope (side)
            API_EEPROM_PARAM_ID_DRIVE_TILT_COMPENSATION_TILT_ANGLE_MIN               = 490, //!< Drive. tilt sensor device, movement compensation minimal value. Disables bumpers 1,3,5.
            /// <summary>
            /// Right turn time is the next id, 492.
            /// </summary>
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_BACKWARD_TURN_LEFT_TIME               = 491, //!< Follow on wire backward. Turn left time.
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_BACKWARD_TURN_RIGHT_TIME              = 492, //!< Follow on wire backward. Turn right time.
            /// <summary>
            /// No member has id 493.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_SENSITIVITY_1                    = 494, //!< Bumper press detect sensitivity setup 1
            /// <summary>
            /// No member has id 495.
            /// </summary>
            API_EEPROM_PARAM_ID_ACCELEROMETER_TEMPERATURE_COMPENSATION_INTENSITY     = 496, //!< Accelerometer sensor temperature compensation intensity
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_THRESHOLD       = 497, //!< DS. Bluetooth RSSI close learn threshold for DS detection.  learning variable at startup value from EEPROM
            API_EEPROM_PARAM_ID_ENABLE_DS_DETECT_BLUETOOTH_RSSI_LEARN                = 498, //!< DS. Bluetooth RSSI learn ongoing process disabled because DS very close due to overshooting
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_OFFSET                      = 499, //!< DS. Bluetooth RSSI offset, define the desired distance from station when backward movement should stop
            API_EEPROM_PARAM_ID_DISABLE_MONITOR                                      = 500, //!< Debug. Monitor disable
            API_EEPROM_PARAM_ID_STOP_BUTTON_FILTER                                   = 501, //!< Stop button filter
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_DISTANCE_BEFORE_BACKDOCKING_RESTART    = 502, //!< Follow on wire distance before back-docking restart
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_REQUIRED_DISTANCE            = 503, //!< DS. Bluetooth RSSI required distance tuning level distance from DS in backward movement from where BD procedure start
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_MIN_DISTANCE_AFTER_DS_BYPASS                  = 504, //!< Follow on wire minimal distance after DS bypass
            API_EEPROM_PARAM_ID_DS_PAIRING_COMPLETE                                  = 505, //!< Station. Pairing complete
            API_EEPROM_PARAM_ID_DS_SIGNAL_DETECT_BWD_MOVEMENT_DISTANCE               = 506, //!< DS. Distance in backward mode to detect DS
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_TURN_PERFORM_COUNTER_MAX        = 507, //!< Edge. Follow wire backward, how many movements turn is allowed (to prevent turn zone entry)
            API_EEPROM_PARAM_ID_SYSTEM_RESET_SYSTEM_KILL_SWITCH                      = 508, //!< System. Reset mainboard system kill switch contacts state
            API_EEPROM_PARAM_ID_TIME_DATE_SET_FORCE                                  = 509, //!< Program. Force time set by smartphone, disables d2 cycle detection check in time fsm processing during next device startup
            API_EEPROM_PARAM_ID_FOLLOW_NEAR_WIRE_TRACK_ACQ_MAX_RLD                   = 510, //!< Edge. PID limit for follow near wire track acquisition
            API_EEPROM_PARAM_ID_ENABLE_REAR_BUMPER_MOVEMENT_TURN                     = 511, //!< Enable rear bumper in turns
            API_EEPROM_PARAM_ID_BATTERY_STATE_IGNORE                                 = 512, //!< Battery state ignore state detecting, should be updating in LiteDB time to time
            API_EEPROM_PARAM_ID_ENABLE_SLEEP_WAKEUP_FROM_PC_COMMUNICATION            = 513, //!< Sleep mode enable wakeup from PC communication activity
            API_EEPROM_PARAM_ID_TIME_FORMAT                                          = 514, //!< Time format, 0 - hour, 1 - hh:mm
            /// <summary>
            /// No member has id 515.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_MOTOR_START_VOLT_DEFAULT                         = 516, //!< MOW. Motor start voltage default
            API_EEPROM_PARAM_ID_MOW_MOTOR_START_PWM_STEP_DEFAULT                     = 517, //!< MOW. Motor start PWM step default
            API_EEPROM_PARAM_ID_CHARGE_END_BATTERY_PERCENT                           = 518, //!< Charger, Option as end of charge
            API_EEPROM_PARAM_ID_DEMO_SEQUENCE_TIME                                   = 519, //!< Demo. Time in seconds. Leave zero to turn Demo with schedule into fixed display. Cycle timing cannot be used to tune because external inputs change behavior.
            API_EEPROM_PARAM_ID_BUMPER_RIGHT_DETECT_TIME                             = 520, //!< Bumper detection time right
            API_EEPROM_PARAM_ID_BUMPER_REAR_DETECT_TIME                              = 521, //!< Bumper detection time rear
            API_EEPROM_PARAM_ID_SCAN_WIRE_CROSS_DISTANCE                             = 522, //!< Scan wire cross distance for DS bypass detection
            API_EEPROM_PARAM_ID_LANGUAGE                                             = 523, //!< Language. See LANGUAGE_ID_T
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_OPERATION_STOP_SAFETY_SENSOR_ROBOT_RESCUE          = 524, //!< Robot safety sensor rescue to robot stop operation enable
            API_EEPROM_PARAM_ID_BATTERY_REQUIRED_RSOC_FULLY_CHARGED                  = 525, //!< Battery required rsoc to determine fully charged (85 for AGM, 95+ for LiFePO4)
            API_EEPROM_PARAM_ID_BATTERY_REQUIRED_DEPTH_OF_DISCHARGE                  = 526, //!< Battery required depth of discharge BMU algorithm (50 for AGM, 100 for LiFePO4)
            API_EEPROM_PARAM_ID_ANTI_THEFT_PASSWORD                                  = 527, //!< Anti theft password
            API_EEPROM_PARAM_ID_BLUETOOTH_ADVERTISING_CHANNEL_MODE                   = 528, //!< Bluetooth advertising channel mode
            API_EEPROM_PARAM_ID_AUTOMATIC_OPERATION_STOP_REASON                      = 529, //!< NVM. Reason for automatic operation stop
            API_EEPROM_PARAM_ID_ANTI_THEFT_PASSWORD_COUNT                            = 530, //!< Count of entered anti theft passwords
            API_EEPROM_PARAM_ID_ENABLE_BATTERY_CHARGE_REST                           = 531, //!< Battery charge for rest in start
            API_EEPROM_PARAM_ID_BATTERY_ERROR_MAX_THRESHOLD                          = 532, //!< Battery charging state error value threshold
            API_EEPROM_PARAM_ID_CHARGE_CURRENT_IC_MAX                                = 533, //!< Battery charge, maximal value, complex current and corresponding limitations
            API_EEPROM_PARAM_ID_CHARGE_PRE_CHARGE_CURRENT                            = 534, //!< Battery pre-charge, complex current and corresponding limitations
            API_EEPROM_PARAM_ID_CHARGE_STAGE_1_TO_2_VOLT_THRESHOLD                   = 535, //!< Battery charge, ending of bulk stage, voltage
            API_EEPROM_PARAM_ID_CHARGE_STAGE_2_TO_3_VOLT_THRESHOLD                   = 536, //!< Battery charge, ending of absorption stage, voltage
            API_EEPROM_PARAM_ID_CHARGE_STAGE_3_TO_4_CURRENT_THRESHOLD                = 537, //!< Battery charge, ending of absorption stage, current
            API_EEPROM_PARAM_ID_CHARGE_CURRENT_RESTART                               = 538, //!< Battery charge, restart, current
            API_EEPROM_PARAM_ID_ENABLE_VISION                                        = 539, //!< System.  Enable vision sensors.
            API_EEPROM_PARAM_ID_ENABLE_MAINBOARD_STANDALONE                          = 540, //!< System.  Enable mainboard standalone operation.  Used by mowbot
            API_EEPROM_PARAM_ID_ENABLE_SOFTWARE_UPDATE_FAULT_DETECT                  = 541, //!< System.  Enable software update fault detect.  Used by mowbot
            API_EEPROM_PARAM_ID_ENABLE_AUTO_OPER_BUFFER                              = 542, //!< Enable automatic operation input data ring buffer
            API_EEPROM_PARAM_ID_ENABLE_WIRE_SIGNAL_VALID_CHECK_AUTOMATIC_OPEREATION_START    = 543, //!< Automatic operation start method wire signal valid check, before arm
            API_EEPROM_PARAM_ID_ENABLE_DEBUG_COPROCESSOR_2                           = 544, //!< Enable debug co-processor 2
            API_EEPROM_PARAM_ID_ON_OFF_12                                            = 545, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_DISABLE_DEVICE                         = 546, //!< System. Disable device fabric
            API_EEPROM_PARAM_ID_BUMPER_IGNORE_TIME_DRIVE_ACTIVE_THRESHOLD            = 547, //!< Bumper ignore time, movement greater or equal, threshold in seconds: <1.  This bumper time overrides all other bumper times
            API_EEPROM_PARAM_ID_HARD_FAULT_COUNTER                                   = 548, //!< Micro-controller hard fault counter
            API_EEPROM_PARAM_ID_HARD_FAULT_DETECT                                    = 549, //!< Micro-controller hard fault detect
            API_EEPROM_PARAM_ID_BUMPER_IGNORE_TIME_LIFT_DETECT_THRESHOLD             = 550, //!< Bumper ignore time, lift detect, threshold in seconds: >x.  Overrides turn bumper times if applicable
            API_EEPROM_PARAM_ID_ENABLE_BUMPER_LIFT_DETECTE                           = 551, //!< Enable bumper lift detect
            API_EEPROM_PARAM_ID_BUMPER_IGNORE_TIME_LIFT_REAR_FORWARD_MOVEMENT        = 552, //!< Bumper ignore time, lift detect, threshold in seconds
            API_EEPROM_PARAM_ID_CUSTOM_SCHEDULER                                     = 553, //!< Enable custom scheduler (TRUE) or force S2/P2 scheduler (FALSE)
            API_EEPROM_PARAM_ID_PROGRAM_SCHEDULER_ON_OFF                             = 554, //!< Programmatic enable/disable programming scheduler.  Used with SD card support
            API_EEPROM_PARAM_ID_PREVIOUS_OPER_DATE                                   = 555, //!< Date of the start of the most recent automatic operation.  New NVM.
            API_EEPROM_PARAM_ID_PREVIOUS_OPER_TIME                                   = 556, //!< Time of the start of the most recent automatic operation.  New NVM.
            /// <summary>
            /// This name lacks the ID_ part that most members carry, as do 558, 559, 573 and 776. A
            /// search for API_EEPROM_PARAM_ID_ will not find these five.
            /// </summary>
            API_EEPROM_PARAM_ENABLE_WIRE_SIGNAL_NOISE_FILTER_FAR_FROM_WIRE           = 557, //!< WIRE INTERFERENCE - On the far wire, enable noise offset cancellation
            API_EEPROM_PARAM_ENABLE_CHARGE_CURRENT_TEMPERATURE_LIMIT                 = 558, //!< Charging current, enable charging current limit.
            API_EEPROM_PARAM_CHARGE_REST_COUNTER                                     = 559, //!< Charging, put rest condition, but charge current or temperature is incorrect. Counter
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_FIX_MAX         = 560, //!< DS. Bluetooth RSSI close learning max fix
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_REQUIRED_DISTANCE_ERROR_MAX = 561, //!< DS. Bluetooth RSSI required distance tuning level distance fix variable level for error
            /// <summary>
            /// No member has id 562.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_RATIO_THRESHOLD_FORWARD          = 563, //!< Bumper press detect ratio Amax/Amin threshold in forward movement
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_RATIO_THRESHOLD_BACKWARD         = 564, //!< Bumper press detect ratio Amax/Amin threshold in backward movement
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_RATIO_THRESHOLD_TURN             = 565, //!< Bumper press detect ratio Amax/Amin threshold in turn movement
            /// <summary>
            /// Axis-ratio detect times run front, left, right, rear on 566 to 569, so rear is 569.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_FRONT_DETECT_TIME               = 566, //!< Bumper movement detection time for front bumper by axis ratio
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_LEFT_DETECT_TIME                = 567, //!< Bumper movement detection time for left bumper by axis ratio
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_RIGHT_DETECT_TIME               = 568, //!< Bumper movement detection time for right bumper by axis ratio
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_REAR_DETECT_TIME                = 569, //!< Bumper movement detection time for rear bumper by axis ratio
            API_EEPROM_PARAM_ID_MOW_DECK_HEIGHT                                      = 570, //!< Robot mow deck height
            API_EEPROM_PARAM_ID_ROBOT_OPERATION_GSM_MSG_SEND_DEMO_MODE_ENABLE        = 571, //!< Robot operation GSM message send enable, demo mode
            API_EEPROM_PARAM_ID_CHARGE_FORCE_REST_NEXT_DEPART_DELAY_MIN              = 572, //!< Charging, force charge rest state next automatic operation wait delay
            /// <summary>
            /// Prefix without ID_. Its all-movements variant at 776 has the same shorter prefix.
            /// </summary>
            API_EEPROM_PARAM_ENABLE_BUMPER_BY_LIFT_LOAD_DETECT                       = 573, //!< Enable bumper new special case only for by lift load detection in any zone: MAIN, A, B or Subzones
            API_EEPROM_PARAM_ID_BUMPER_LOCK_ENABLE                                   = 574, //!< Bumper lock enable to prevent startups from startup station (S2/P1)
            API_EEPROM_PARAM_ID_PROGRAM_DS_DEPART_TEMPERATURE_MAX                    = 575, //!< Temperature maximum allowing DS departure

            API_EEPROM_PARAM_ID_UI_DOOR_ENABLE                                       = 576, //!< UI door enable
            API_EEPROM_PARAM_ID_BATTERY_DOOR_ENABLE                                  = 577, //!< Battery door enable
            API_EEPROM_PARAM_ID_COPROCESSOR_COMMUNICATION_PROBLEM_DETECT_THRESHOLD   = 578, //!< Co-processor communication problem detect threshold
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_REASON                         = 579, //!< System operation stop reason
            API_EEPROM_PARAM_ID_PREVIOUS_OPER_ZONE                                   = 580, //!< Previous automatic operation zone
            API_EEPROM_PARAM_ID_COPROCESSOR_SYSTEM_SHUTDOWN_ENABLE                   = 581, //!< Co-processor system shutdown enable at system reset cause
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_REAR_OFFSET                         = 582, //!< Edge. Rear offset, edge wire follow
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_FAR_OFFSET      = 583, //!< DS. Bluetooth RSSI close learn far offset. far fake station RSSI value. Must be far from wire and station
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_EDGE_OFFSET     = 584, //!< DS. Bluetooth RSSI close learn near offset. far fake station RSSI value. When in movement near wire usually only.
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_MAX_TEMP                            = 585, //!< Battery charging maximum temperature (worst case, warning thermal alert, inverted parameter meaning)
            API_EEPROM_PARAM_ID_CHARGE_HIGH_TEMP_COOLDOWN_MIN                        = 586, //!< User cannot change value of this parameter
            API_EEPROM_PARAM_ID_CHARGE_SUSPEND_HIGH_TEMP_TIMEOUT                     = 587, //!< User cannot change value of this parameter
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_OTC_THRESHOLD                       = 588, //!< Battery charging over temperature protection (ICS)
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_OTC_RECOVERY                        = 589, //!< Battery charging OTC recovered and battery temperature start dropping vs max temperature
            /// <summary>
            /// Drive right off current is 590, while drive left is 380.
            /// </summary>
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_R_OFF_CURRENT                            = 590, //!< Drive. AD value of current for motor to stop (after U5 divider)
            API_EEPROM_PARAM_ID_SCAN_BACK_FROM_WIRE_DISTANCE                         = 591, //!< Scan back from wire in motion distance threshold
            API_EEPROM_PARAM_ID_SCAN_NARROW_PASSAGE_LENGTH                           = 592, //!< Narrow passage length
            API_EEPROM_PARAM_ID_SCAN_NARROW_PASSAGE_WIDTH                            = 593, //!< Narrow passage width
            API_EEPROM_PARAM_ID_SCAN_FOLLOW_WIRE_DISTANCE_LIMIT                      = 594, //!< Scan follow wire distance limit
            API_EEPROM_PARAM_ID_ON_OFF_5                                             = 595, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_SPEED                                 = 596, //!< Follow on wire speed in motor PWM steps
            API_EEPROM_PARAM_ID_FOLLOW_NEAR_WIRE_SPEED                               = 597, //!< Follow near wire speed in motor PWM steps
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_CONTROL_TYPE                             = 598, //!< Follow wire control type
            API_EEPROM_PARAM_ID_EDGE_QUARTER_MIN                                     = 599, //!< Edge start point minimal value in quarter count form
            API_EEPROM_PARAM_ID_EDGE_QUARTER_MAX                                     = 600, //!< Edge start point maximum value in quarter counts form
            API_EEPROM_PARAM_ID_ON_OFF_6                                             = 601, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ON_OFF_7                                             = 602, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ON_OFF_13                                            = 603, //!< Deprecated.  Use OFF_ON if needed
            API_EEPROM_PARAM_ID_ENABLE_CHARGE_CURRENT_TEMPERATURE_LOGIC              = 604, //!< Charging current by temperature, altered charging current
            /// <summary>
            /// The seven temperature ranges are consecutive, so range k is 604 + k and range 7 is
            /// 611. The hysteresis that goes with them follows at 612.
            /// </summary>
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_1                    = 605, //!< Temperature range 1 of possible charging current limits.  Maximum - Min Charger Temp.
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_2                    = 606, //!< Temperature range 2 of possible charging current limits.  Min Charger - Max Charger Temp.
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_3                    = 607, //!< Temperature range 3 of possible charging current limits.  Max Charger - Ambient Temp Low.
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_4                    = 608, //!< Temperature range 4 of possible charging current limits.  Ambient Temp Low - Ambient Temp High
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_5                    = 609, //!< Temperature range 5 of possible charging current limits.  Ambient Temp High - Low Temp Protection Temp
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_6                    = 610, //!< Temperature range 6 of possible charging current limits.  Low Temp Protection to Maximum - Low Temp Danger
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_7                    = 611, //!< Temperature range 7 of possible charging current limits.  > Maximum - Low Temp Danger
            API_EEPROM_PARAM_ID_CHARGE_IC_TEMP_HYSTERESIS                            = 612, //!< Charger temperature hysteresis.  Used to determine avoid mode
            API_EEPROM_PARAM_ID_BUMPER_DETECT_TIME_WIRE_FOLLOW                       = 613, //!< Bumper detection time wire follow bumper
            API_EEPROM_PARAM_ID_ENABLE_BATTERY_AUTO_SHIP                             = 614, //!< Enable automatic shipping
            API_EEPROM_PARAM_ID_DEMO_MODE_TYPE                                       = 615, //!< Demo mode type
            /// <summary>
            /// Minimum and maximum calibration values are neighbours, minimum first.
            /// </summary>
            API_EEPROM_PARAM_ID_MOWING_HEIGHT_MIN_CALIBRATION_VALUE                  = 616, //!< Mowing height minimum calibration value
            API_EEPROM_PARAM_ID_MOWING_HEIGHT_MAX_CALIBRATION_VALUE                  = 617, //!< Mowing height maximum calibration value
            API_EEPROM_PARAM_ID_FRONT_WHEEL_SLIPPAGE_DETECT_DISTANCE_EDGE            = 618, //!< Front wheel slippage detection distance threshold
            API_EEPROM_PARAM_ID_ENABLE_START_DEBUG                                   = 619, //!< Enable start debug - additional messages for troubleshooting
            API_EEPROM_PARAM_ID_BATTERY_WSOC_MIN_START                               = 620, //!< Battery minimum weighted start of charge limit at idle
            API_EEPROM_PARAM_ID_BATTERY_VOLTAGE_PERCENT_MIN_START                    = 621, //!< Battery minimum weighted start of charge limit at idle
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_AUTOMATIC_DEPART_NONE_STOP             = 622, //!< System automatic depart none stop enable
            API_EEPROM_PARAM_ID_BATTERY_SHUTDOWN_MODE                                = 623, //!< Battery shutdown mode
            API_EEPROM_PARAM_ID_ENABLE_BLUETOOTH_DUAL_COMMUNICATION                  = 624, //!< Enable dual communication over Bluetooth
            API_EEPROM_PARAM_ID_INSTALLATION_BY                                      = 625, //!< Installation by - initials of person that made installation
            /// <summary>
            /// Previous-operation history keeps twenty slots per field in two separate blocks. For
            /// slots 1 to 10, START_DATE, START_TIME, STOP_TIME and ZONE begin at 626, 636, 646 and
            /// 656, and slot k is base + k - 1. STOP_REASON begins at 667 because 666 is taken.
            /// Slots 11 to 20 start again at 677, so START_DATE_15 is 681, not 640, which is
            /// START_TIME_5.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_1               = 626, //!< Last to last operation start date (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_2               = 627, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_3               = 628, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_4               = 629, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_5               = 630, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_6               = 631, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_7               = 632, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_8               = 633, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_9               = 634, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_10              = 635, //!< Last to last operation start date
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_1               = 636, //!< Last to last operation start time (use to monitor invalid system operations and detect reason)
            /// <summary>
            /// START_TIME_k for k from 1 to 10 is 635 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_2               = 637,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_3               = 638,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_4               = 639,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_5               = 640,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_6               = 641,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_7               = 642,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_8               = 643,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_9               = 644,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_10              = 645,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_1                = 646, //!< Last to last operation stop time (use to monitor invalid system operations and detect reason)
            /// <summary>
            /// STOP_TIME_k for k from 1 to 10 is 645 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_2                = 647,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_3                = 648,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_4                = 649,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_5                = 650,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_6                = 651,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_7                = 652,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_8                = 653,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_9                = 654,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_10               = 655,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_1                     = 656, //!< Last to last operation zone index (use to monitor invalid system operations and detect reason)
            /// <summary>
            /// ZONE_k for k from 1 to 10 is 655 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_2                     = 657,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_3                     = 658,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_4                     = 659,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_5                     = 660,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_6                     = 661,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_7                     = 662,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_8                     = 663,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_9                     = 664,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_10                    = 665,
            /// <summary>
            /// At 666 this sits between ZONE_10 (665) and STOP_REASON_1 (667). That pushes
            /// STOP_REASON slots 1 to 10 one id later than the ten-step pattern of the fields
            /// before it would predict.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLIC_BUFFER_INDEX        = 666, //!< Last index of the previous operation in cyclic buffer
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_1              = 667, //!< Last to last operation stop reason (use to monitor invalid system operations and detect reason)
            /// <summary>
            /// STOP_REASON_k for k from 1 to 10 is 666 + k, one later than the pattern of the
            /// previous fields.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_2              = 668,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_3              = 669,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_4              = 670,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_5              = 671,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_6              = 672,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_7              = 673,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_8              = 674,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_9              = 675,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_10             = 676,
            /// <summary>
            /// Slot k + 10 of START_DATE, START_TIME, STOP_TIME and ZONE is 51 above slot k, for
            /// example START_DATE_1 is 626 and START_DATE_11 is 677. For STOP_REASON the gap is 50:
            /// 667 and 717. One offset for every field would land on the wrong setting.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_11              = 677, //!< Previous operation start date (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_12              = 678,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_13              = 679,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_14              = 680,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_15              = 681,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_16              = 682,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_17              = 683,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_18              = 684,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_19              = 685,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_20              = 686,
            /// <summary>
            /// START_TIME_k for k from 11 to 20 is 676 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_11              = 687, //!< Previous operation start time (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_12              = 688,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_13              = 689,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_14              = 690,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_15              = 691,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_16              = 692,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_17              = 693,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_18              = 694,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_19              = 695,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_20              = 696,
            /// <summary>
            /// STOP_TIME_k for k from 11 to 20 is 686 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_11               = 697, //!< Previous operation stop time (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_12               = 698,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_13               = 699,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_14               = 700,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_15               = 701,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_16               = 702,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_17               = 703,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_18               = 704,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_19               = 705,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_20               = 706,
            /// <summary>
            /// ZONE_k for k from 11 to 20 is 696 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_11                    = 707, //!< Previous operation zone index (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_12                    = 708,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_13                    = 709,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_14                    = 710,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_15                    = 711,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_16                    = 712,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_17                    = 713,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_18                    = 714,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_19                    = 715,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_20                    = 716,
            /// <summary>
            /// STOP_REASON_k for k from 11 to 20 is 706 + k.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_11             = 717, //!< Previous operation stop reason (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_12             = 718,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_13             = 719,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_14             = 720,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_15             = 721,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_16             = 722,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_17             = 723,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_18             = 724,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_19             = 725,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_20             = 726,
            API_EEPROM_PARAM_ID_WIRE_GAIN_FILTER_INTENSITY                           = 727, //!< Wire gain filter intensity.  Wire noise threshold passing count offset for filtering.
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_NEAR_WIRE_LINEAR_AMPLITUDE_CUSTOM        = 728, //!< Edge following wire in near wire state use custom LA min value
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_INTENSE_MODE                          = 729, //!< Program enable intense mow mode
            API_EEPROM_PARAM_ID_PROGRAM_INTENSE_MODE_ELAPSED_DAYS_LIMIT              = 730, //!< Program intense mode elapsed days limit
            API_EEPROM_PARAM_ID_PROGRAM_INTENSE_MODE_ELAPSED_DAYS                    = 731, //!< Program intense mode elapsed days
            /// <summary>
            /// Cycle ids are the only previous-operation field whose twenty slots form one unbroken
            /// run: slot k is 731 + k for k from 1 to 20, so CYCLE_ID_20 is 751.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_1                 = 732, //!< Last to last operation cycle ID (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_2                 = 733,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_3                 = 734,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_4                 = 735,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_5                 = 736,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_6                 = 737,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_7                 = 738,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_8                 = 739,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_9                 = 740,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_10                = 741,
            /// <summary>
            /// Slot 11 at 742 follows slot 10 at 741 directly, unlike the other previous-operation
            /// fields, whose slot 11 starts a new block.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_11                = 742, //!< Previous operation cycle ID (use to monitor invalid system operations and detect reason)
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_12                = 743,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_13                = 744,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_14                = 745,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_15                = 746,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_16                = 747,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_17                = 748,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_18                = 749,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_19                = 750,
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_20                = 751,
            API_EEPROM_PARAM_ID_SCAN_CORNER_DETECT_DISTANCE                          = 752, //!< Scan corner approach detect distance
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_NEAR_WIRE_TRACK_FIX         = 753, //!< DS. Bluetooth RSSI near wire track fix
            API_EEPROM_PARAM_ID_EDGE_DS_DEPARTURE_CURVE_RADIUS_RANDOM                = 754, //!< Edge. DS Departure random radius when calculated, radius up to [m]
            /// <summary>
            /// Maximum is listed before minimum here, so the incoming frequency maximum is 755 and
            /// the minimum is 756.
            /// </summary>
            API_EEPROM_PARAM_ID_WIRE_PHASE_FREQUENCY_IN_MAX                          = 755, //!< WIRE phase interference, incoming phase, frequency, maximum
            API_EEPROM_PARAM_ID_WIRE_PHASE_FREQUENCY_IN_MIN                          = 756, //!< WIRE phase interference, incoming phase, frequency, minimum
            API_EEPROM_PARAM_ID_WIRE_OUT_FILTER_COUNT_THRESHOLD                      = 757, //!< WIRE outgoing filter count threshold
            API_EEPROM_PARAM_ID_LIFT_DETECT_RANGE_MINIMUM                            = 758, //!< Hardware dependent lift sensors measurement range.
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_CURRENT_LEG_MIN_DISTANCE              = 759, //!< Scan distance of the current leg, when wire is lost, minimum distance before recovery assistance method implementation.
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_CURRENT_LEG_MIN_DISTANCE_TIME         = 760, //!< Scan time of the current leg, when wire is lost, maximum time when reaches its distance before recovery assistance method implementation.
            API_EEPROM_PARAM_ID_ENABLE_BATTERY_SHUTDOWN_PROTECT                      = 761, //!< Enable shutdown protection in overcurrent cases
            API_EEPROM_PARAM_ID_PROGRAM_COMBINED_EFFICIENCY_PERCENT                  = 762, //!< Programmed combined efficiency percent (empirical efficiency)
            API_EEPROM_PARAM_ID_BATTERY_TYPE_DETECTED_LAST                           = 763, //!< Last detected battery type
            API_EEPROM_PARAM_ID_BATTERY_TYPES_PERMITTED_BY_MODEL                     = 764, //!< Available battery types by model is bitmap
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_LEG_WIRE_OUT_THRESHOLD_PERCENT        = 765, //!< Trigger for the minimum distance of the current leg, if Wire Detection Events activity is reaches its defined percentage threshold them minimum distance is ignore. Proportionate to the distance reached.
            API_EEPROM_PARAM_ID_GSM_GEOFENCE_ON_OFF                                  = 766, //!< GSM geofence on/off
            API_EEPROM_PARAM_ID_GSM_NETWORK_CONNECTION_DISABLE                       = 767, //!< GSM network connection disable
            /// <summary>
            /// No member has id 768 or 769, so this is 770.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ROBOT_IS_NEAR_WIRE_THRESHOLD          = 770, //!< Scan distance using Robot is near wire, before Wire Detection Events count.
            //! @remark This param is tuned to improve scan corner turn maneuvers, prevent a turn near wire, and also affect the operation to get back scanning
            API_EEPROM_PARAM_ID_AUTOMATIC_OPERATION_MOW_TIME_REQUIRED_EEPROM         = 771, //!< Automatic operation mow time in minutes set in EEPROM - required state
            /// <summary>
            /// The minimal edge start point also exists at 599 in quarter counts. This id holds it
            /// in centimeters, so the two carry different units for the same limit.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_QUARTER_DISTANCE_MIN                            = 772, //!< Edge start point minimal value in distance, centimeters
            API_EEPROM_PARAM_ID_EDGE_QUARTER_THRESHOLD_FIX                           = 773, //!< Edge start point minimal value threshold fix
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TURN_CURVE_SPEED                      = 774, //!< Scan in motion turn curve speed update
            API_EEPROM_PARAM_ID_MOW_PROBLEM_BLADES_OUT_OF_BALANCE_THRESHOLD          = 775, //!< Mow, stop reason blade out of balance threshold [0-100], 100-disable stop reason
            /// <summary>
            /// Prefix without ID_, like 573, which it widens to all movements.
            /// </summary>
            API_EEPROM_PARAM_ENABLE_BUMPER_BY_LIFT_LOAD_DETECT_ALL_MOVEMENTS         = 776, //!< Disable load detection for by lift bumper detect at any zone and movements, both rear and front axis
            API_EEPROM_PARAM_ID_MONITOR_TYPE_ENABLE_BITMAP                           = 777, //!< Monitor. Refer to MON_TYPE_BITMAP_T
            API_EEPROM_PARAM_ID_SYSTEM_RESET_CAUSE_LAST                              = 778, //!< System.  Last system reset cause. Refer to SYSTEM_RESET_CAUSE_T
            API_EEPROM_PARAM_ID_WATCHDOG_LAST_ISSUE_DELAY_MIN                        = 779, //!< System.  Last watchdog issue action delay in minutes.  Refer to WATCHDOG_ISSUE_DELAY_T
            /// <summary>
            /// This member has no explicit value, so it takes the previous member's value plus one:
            /// 779 + 1 = 780. It is one past the highest id, not a count of named members, because
            /// several ids such as 47, 48, 304 and 317 to 319 have no member. Its value depends on
            /// whatever sits directly above it. Adding an entry = 780 there moves this to 781, but
            /// adding an entry = 500 there would make this 501, the same value as
            /// STOP_BUTTON_FILTER. Keep the highest id directly above this line.
            /// </summary>
            API_EEPROM_PARAM_ID_NUMBER                                               //!< Total number of user settings eeprom parameters
        };
        
    }
}
