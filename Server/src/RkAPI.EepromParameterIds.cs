namespace Server
{
    /// <summary>
    /// ROBOT - high level class API
    /// </summary>
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// EEPROM parameters enumeration
        /// </summary>
        public enum EepromParameterId
        {
            /// <summary>
            /// Each member's value is the ID of one stored setting or logged value. The trailing
            /// comment records that ID, the stored C width, the documented range and the default. A
            /// member with no initializer takes the previous value plus one, counting from DUMMY at
            /// 0, so a member's place in this list is its ID. Inserting, removing or reordering a
            /// member shifts every later implicit value up to the next explicit one. Each later
            /// name then silently addresses a different stored value.
            /// </summary>
            API_EEPROM_PARAM_ID_DUMMY = 0,                                  //0          int8_t             // value: -                   default: -               
            /// <summary>
            /// The ON_OFF suffixes do not follow ID order. 1 is ID 1, 2 to 4 are 39 - 41, 10 is 77,
            /// 11 is 329, 9 is 410, 14 is 424, 8 is 469, 12 is 545, 5 is 595, 6, 7 and 13 are 601 -
            /// 603, and 15 is 787. Look these up by name, never by arithmetic on the suffix.
            /// </summary>
            API_EEPROM_PARAM_ID_ON_OFF_1,                                   //1          uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_DRIVE_CONFIGURATION,                        //2          uint8_t            // value: DRIVE_CONFIG_2WD    default: DRIVE_CONFIG_2WD     
            API_EEPROM_PARAM_ID_ENABLE_SD_CARD,                             //3          uint8_t            // value: ON/OFF_OFF          default: ON/OFF_ON       Free/On/Off 
            /// <summary>
            /// The calibration ranges go past what one byte can hold (X down to -450, Z up to 570),
            /// hence int16_t. Each default lies inside its range: X -400, Y 420, Z 540.
            /// </summary>
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_X,                //4          int16_t            // value: -450 - (-390)       default: -400         
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_Y,                //5          int16_t            // value: 380 - 450           default: 420         
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_Z,                //6          int16_t            // value: 510 - 570           default: 540         
            API_EEPROM_PARAM_ID_ENABLE_BLUETOOTH,                           //7          uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            /// <summary>
            /// This is uint16_t because the documented top, 1000, is above 255.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_RESET_COUNTER,                       //8          uint16_t           // value: 0 - 1000            default: 0          
            API_EEPROM_PARAM_ID_WATCHDOG_LAST_REASON,                       //9          uint8_t            // value: WD_LAST_REASON_NONE default: WD_LAST_REASON_NONE
            API_EEPROM_PARAM_ID_DS_BLE_RSSI_WIRE_ACQUISITION_THR,           //10         int8_t             // value: 0 - 100             default: 16          
            /// <summary>
            /// The metre and feet forms of the main-zone edge distance are separate IDs, with
            /// defaults 9 and 27. Each one is read and written on its own.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_METER_ZONE_MAIN,              //11         uint8_t            // value: 0 - 10              default: 9           
            API_EEPROM_PARAM_ID_EDGE_DISTANCE_FEET_ZONE_MAIN,               //12         uint8_t            // value: 0 - 30              default: 27          
            /// <summary>
            /// Entry-point distances come as four metre subzones (13 - 16) followed by four feet
            /// subzones (17 - 20). Subzone n is 12 + n in metres and 16 + n in feet. Metres allow 0
            /// - 20 and feet allow 0 - 80, and every default is 0.
            /// </summary>
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1,//13         uint8_t            // value: 0 - 20              default: 0          
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2,//14         uint8_t            // value: 0 - 20              default: 0          
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3,//15         uint8_t            // value: 0 - 20              default: 0          
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4,//16         uint8_t            // value: 0 - 20              default: 0          
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_1,//17         uint8_t            // value: 0 - 80              default: 0          
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_2,//18         uint8_t            // value: 0 - 80              default: 0          
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_3,//19         uint8_t            // value: 0 - 80              default: 0          
            API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_FEET_ZONE_MAIN_SUBZONE_4,//20         uint8_t            // value: 0 - 80              default: 0          
            /// <summary>
            /// Scan-in-motion settings repeat as MAIN followed by SUBZONE_1 to SUBZONE_4 in
            /// consecutive IDs: 21 - 25 here, then 26 - 30, 34 - 38 and 57 - 61. For these groups
            /// subzone n is the MAIN ID plus n. The zone A and zone B versions sit far away at 436
            /// - 441.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN,   //21         uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_1,//22         uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_2,//23         uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_3,//24         uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_MAIN_SUBZONE_4,//25         uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN,  //26         uint8_t            // value: 0 - 10              default: 3           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_1,//27         uint8_t            // value: 0 - 10              default: 3           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_2,//28         uint8_t            // value: 0 - 10              default: 3           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_3,//29         uint8_t            // value: 0 - 10              default: 3           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_MAIN_SUBZONE_4,//30         uint8_t            // value: 0 - 10              default: 3           
            API_EEPROM_PARAM_ID_WIRE_LINEAR_AMPLITUDE_MAX_USER_ZONE_MAIN,   //31         uint8_t            // value: 0 - 100             default: 85          
            /// <summary>
            /// This is a percentage from 0 to 100, default 25. The capacity-based counterpart
            /// BATTERY_CAPACITY_DS_SEARCH_THRESHOLD at 404 defaults to 33.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_VOLT_DS_SEARCH_THRESHOLD,           //32         uint8_t            // value: 0 - 100 (in %)      default: 25          
            /// <summary>
            /// This is a zone bitmap rather than a single zone number. Several zones can be flagged
            /// in one byte, and the default is ZONE_MAIN.
            /// </summary>
            API_EEPROM_PARAM_ID_ZONE_ACTIVE,                                //33         uint8_t            // value: ZONE_MAIN (Bitmap)  default: ZONE_MAIN   
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN,            //34         uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_1,  //35         uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_2,  //36         uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_3,  //37         uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_4,  //38         uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ON_OFF_2,                                   //39         uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ON_OFF_3,                                   //40         uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ON_OFF_4,                                   //41         uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_CHARGER_CURRENT_SUPPLY_ZONE_MAIN,           //42         uint8_t            // value: 0 - 530             default: 100         
            API_EEPROM_PARAM_ID_EDGE_TERMINATE_TYPE_ZONE_MAIN,              //43         uint8_t            // value: 0 - 530             default: 100         
            /// <summary>
            /// Left and right are separate int16_t values. 0 - 1023 is a full 10-bit span (2^10
            /// minus 1 = 1023). The default maximum is 600, against 100 for the no-signal levels at
            /// 49 and 50.
            /// </summary>
            API_EEPROM_PARAM_ID_MAX_WIRE_SIGNAL_LEFT,                       //44         int16_t            // value: 0 - 1023            default: 600         
            API_EEPROM_PARAM_ID_MAX_WIRE_SIGNAL_RIGHT,                      //45         int16_t            // value: 0 - 1023            default: 600         
            API_EEPROM_PARAM_ID_WIRE_LINEAR_AMPLITUDE_MAX_LEARN_ZONE_MAIN,  //46         uint8_t            // value: 0 - 100             default: 95          
            /// <summary>
            /// The explicit 49 leaves 47 and 48 with no member. Without it this would be 47, and
            /// every implicit value down to ENABLE_EXTERNAL_DS_ZONE_MAIN would drop by two. Two new
            /// members fit implicitly after WIRE_LINEAR_AMPLITUDE_MAX_LEARN_ZONE_MAIN, taking 47
            /// and 48. A third would also get 49 and share it with this member, and C# compiles
            /// duplicate enum values without complaint. Casting 47 to this enum also succeeds, but
            /// it matches no name and Enum.IsDefined returns false.
            /// </summary>
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_LEFT = 49,                   //49         int16_t            // value: 0 - 1023            default: 100         
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_RIGHT,                       //50         int16_t            // value: 0 - 1023            default: 100         
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_INTERFERENCE_COUNT_MAX,         //51         int8_t             // value: 0 - 128             default: 8           
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_INTERFERENCE_COUNT_MIN,         //52         int8_t             // value: 0 - 128             default: 4           
            API_EEPROM_PARAM_ID_WIRE_GAIN_FORMULA_A,                        //53         int8_t             // value: 1 - 100             default: 79          
            API_EEPROM_PARAM_ID_NO_WIRE_SIGNAL_GAIN,                        //54         int8_t             // value: 1 - 100             default: 10          
            /// <summary>
            /// This is a bitmap, and the default 0 has no bits set.
            /// </summary>
            API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP,                          //55         uint8_t            // value: -                   default: 0            Bitmap
            API_EEPROM_PARAM_ID_MOW_MOTOR_R_OFF_CURRENT,                    //56         int8_t             // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN,       //57         uint8_t            // value: scanIn_Performace_Auto_e 0 - 1   default: 0           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_1,//58         uint8_t            // value: scanIn_Performace_Auto_e 0 - 1   default: 0           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_2,//59         uint8_t            // value: scanIn_Performace_Auto_e 0 - 1   default: 0          
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_3,//60         uint8_t            // value: scanIn_Performace_Auto_e 0 - 1   default: 0           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_PERFORMANCE_ZONE_MAIN_SUBZONE_4,//61         uint8_t            // value: scanIn_Performace_Auto_e 0 - 1   default: 0           
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_AMPLITUDE_MAX,   //62         uint8_t            // value: 0 - 100             default: 40         
            /// <summary>
            /// The main-zone minimum defaults to 6 and the subzone minimums to 0. These are
            /// uint16_t, unlike the one-byte maximums at 282 - 286.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_ZONE_MAIN,//63         uint16_t           // value: -                   default: 6            Number 
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_1,//64         uint16_t           // value: -                   default: 0            Number
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_2,//65         uint16_t           // value: -                   default: 0            Number
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_3,//66         uint16_t           // value: -                   default: 0            Number
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_4,//67         uint16_t           // value: -                   default: 0            Number
            API_EEPROM_PARAM_ID_EXTERNAL_DS_PASSAGE_DISTANCE_ZONE_MAIN,     //68         uint8_t            // value: 0 - 20              default: 15          
            API_EEPROM_PARAM_ID_DS_SIGNAL_DETECT_DISTANCE,                  //69         uint8_t            // value: 0 - 100             default: 75          
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN,          //70         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_1,//71         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_2,//72         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_3,//73         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_4,//74         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ACQUISITION_ZONE_MAIN,//75         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_WIRE_ACQUISITION_CLIFF_FALL_PROTECT, //76         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ON_OFF_10,                                  //77         uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            /// <summary>
            /// The sense is inverted here: TRUE disables, and the default is TRUE.
            /// DISABLE_POWER_STATES_MODE (314), DISABLE_MONITOR (500) and
            /// GSM_NETWORK_CONNECTION_DISABLE (767) also read TRUE as off, unlike the ENABLE_
            /// members.
            /// </summary>
            API_EEPROM_PARAM_ID_DISABLE_SLEEP_MODE,                         //78         uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_USER_MSG_ID,                                //79         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_FAILURE_ID,                          //80         uint8_t            // value: -                   default: 0           
            /// <summary>
            /// Ten battery run-time records are laid out field by field, not record by record.
            /// Record n keeps its date at 80 + n, day count at 90 + n, minutes at 100 + n, voltage
            /// at 110 + n and time at 120 + n. For example, record 3 is 83, 93, 103, 113 and 123.
            /// Dates are one byte and the other four fields are uint16_t.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_1,                    //81         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_2,                    //82         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_3,                    //83         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_4,                    //84         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_5,                    //85         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_6,                    //86         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_7,                    //87         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_8,                    //88         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_9,                    //89         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DATE_10,                   //90         uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_1,               //91         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_2,               //92         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_3,               //93         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_4,               //94         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_5,               //95         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_6,               //96         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_7,               //97         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_8,               //98         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_9,               //99         uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_DAY_COUNT_10,              //100        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_1,                 //101        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_2,                 //102        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_3,                 //103        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_4,                 //104        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_5,                 //105        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_6,                 //106        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_7,                 //107        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_8,                 //108        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_9,                 //109        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_MINUTES_10,                //110        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_1,                    //111        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_2,                    //112        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_3,                    //113        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_4,                    //114        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_5,                    //115        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_6,                    //116        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_7,                    //117        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_8,                    //118        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_9,                    //119        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_VOLT_10,                   //120        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_1,                    //121        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_2,                    //122        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_3,                    //123        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_4,                    //124        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_5,                    //125        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_6,                    //126        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_7,                    //127        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_8,                    //128        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_9,                    //129        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_RUN_TIME_TIME_10,                   //130        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ENABLE_DEBUG_ROBOT_OPERATION,               //131        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ROBOT_OPERATION_CYCLE_ID,                   //132        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_DRIVE_OVERCURRENT_CURRENT,                  //133        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_DRIVE_OVERCURRENT_TIME,                     //134        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_MOW_CONFIGURATION,                          //135        uint8_t            // value: MOW_CONFIG_2WD      default: MOW_CONFIG_2WD         
            API_EEPROM_PARAM_ID_MOW_OVERCURRENT_CURRENT,                    //136        uint8_t            // value: -                   default: 5           
            API_EEPROM_PARAM_ID_MOW_OVERCURRENT_TIME,                       //137        uint8_t            // value: -                   default: 20          
            API_EEPROM_PARAM_ID_MOW_MOTOR_STOP_TIME_SAFETY_SENSOR,          //138        uint8_t            // value: -                   default: 67          
            API_EEPROM_PARAM_ID_ENABLE_MOW,                                 //139        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            /// <summary>
            /// This is a one-byte counter documented over the full 0 - 255.
            /// </summary>
            API_EEPROM_PARAM_ID_SD_CARD_FILE_COUNTER,                       //140        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_BATTERY_REST_ERROR_MAX_THRESHOLD,           //141        uint8_t            // value: 0 - 100             default: 85          
            API_EEPROM_PARAM_ID_PROGRAM_SCHEDULER_VALIDATION_STATUS,        //142        uint8_t            // value: scheduler_valid_status_e     
            /// <summary>
            /// From the two defaults given, the stored byte is 35 above the Celsius reading: 45
            /// minus 35 gives 10 C, and 48 minus 35 gives 13 C. The default MIN sits 3 below the
            /// default MAX at 144.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_REST_TEMPERATURE_MIN,               //143        uint8_t            // value: -                   default: 45 = 10 C               
            API_EEPROM_PARAM_ID_BATTERY_REST_TEMPERATURE_MAX,               //144        uint8_t            // value: -                   default: 48 = 13 C           
             API_EEPROM_PARAM_ID_MONITOR_SHUNT_CONTROL_STOP_CONDITION_MASK,  //145        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BUMPER_ASSEMBLED_TIME_FILTER,               //146        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ENABLE_STOP_BUTTON,                         //147        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_AUTO_INCREASE_TRACK_NUMBER,//148        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_NEAR_WIRE_PROBLEM_WIRE_CROSS_DETECT_DISTANCE_MAX,//149        uint8_t            // value: 0 - 100             default: 0           
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_NEAR_WIRE_PROBLEM_WIRE_CROSS_DETECT_COUNT_MAX,//150        uint8_t            // value: 0 - 100             default: 0           
            API_EEPROM_PARAM_ID_SOFTWARE_VERSION_RELEASE_ID_MINOR,          //151        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_ENABLE_WIRE_GAIN_SIGNAL_TYPE_COMPENSATION,  //152        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_MOW_HEIGHT_UI_SCREEN,                //153        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            /// <summary>
            /// Members marked (In Ticks * 10) keep to 0 - 250 so the value fits uint8_t. The number
            /// is in that scaled unit.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_DETECT_TIME_FOLLOW_WIRE_BACKWARD,    //154        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 100         
            /// <summary>
            /// There is one zone bitmap per weekday, Sunday first. Counting Sunday as 0, weekday d
            /// is 155 + d, so Wednesday is 158 and Saturday is 161. Each byte is a bitmap rather
            /// than a single zone number, and the default is ZONE_MAIN.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SUNDAY,             //155        uint8_t            // value: ZONE_MAIN           default: ZONE_MAIN    Bitmap
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_MONDAY,             //156        uint8_t            // value: ZONE_MAIN           default: ZONE_MAIN    Bitmap
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_TUESDAY,            //157        uint8_t            // value: ZONE_MAIN           default: ZONE_MAIN    Bitmap
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_WEDNESDAY,          //158        uint8_t            // value: ZONE_MAIN           default: ZONE_MAIN    Bitmap
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_THURSDAY,           //159        uint8_t            // value: ZONE_MAIN           default: ZONE_MAIN    Bitmap
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_FRIDAY,             //160        uint8_t            // value: ZONE_MAIN           default: ZONE_MAIN    Bitmap
            API_EEPROM_PARAM_ID_PROGRAM_MOW_ACTIVE_ZONE_SATURDAY,           //161        uint8_t            // value: ZONE_MAIN           default: ZONE_MAIN    Bitmap
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_1,               //162        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_2,               //163        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            /// <summary>
            /// The two active-hour windows are interleaved by field, not grouped by window. 164 and
            /// 165 are the FROM hours of windows 1 and 2, and 166 and 167 are their TO hours. By
            /// default window 1 runs from 8 to 12 and window 2 from 12 to 14. Only window 1 is
            /// enabled by default (162 TRUE, 163 FALSE). All four take 0 - 24.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_FROM,                 //164        uint8_t            // value: 0 - 24              default: 8          
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_FROM,                 //165        uint8_t            // value: 0 - 24              default: 12         
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_TO,                   //166        uint8_t            // value: 0 - 24              default: 12         
            API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_TO,                   //167        uint8_t            // value: 0 - 24              default: 14         
            API_EEPROM_PARAM_ID_ENABLE_EDGE_ZONE_MAIN,                      //168        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_REAL_TIME_CLOCK,                            //169        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_FIRST_OPERATION_DATE,                       //170        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_DATE,                                       //171        uint8_t            // value: -                   default: 0           
            /// <summary>
            /// DAY_COUNT is uint16_t, while DATE and REAL_TIME_CLOCK before it are documented as
            /// uint8_t.
            /// </summary>
            API_EEPROM_PARAM_ID_DAY_COUNT,                                  //172        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_LIFT_DETECT_TIME,                           //173        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 120         
            API_EEPROM_PARAM_ID_LIFT_DETECT_THRESHOLD_OFFSET,               //174        uint8_t            // value: 0 - 16              default: 3          
            /// <summary>
            /// This is a mobileApp_Type_e bitmap. The default MOBILE_APP_TYPE_NONE is 0, no bits.
            /// </summary>
            API_EEPROM_PARAM_ID_MOBILE_DEVICE_APP_IN_USE,                   //175        uint8_t            // value: mobileApp_Type_e    default: MOBILE_APP_TYPE_NONE(0)    Bitmap      
            API_EEPROM_PARAM_ID_PROGRAM_DS_DEPART_TEMPERATURE_MIN,          //176        uint8_t            // value: 0 - 35 = -31 C - (+60) C       default: 0 = -31 C         
            API_EEPROM_PARAM_ID_ENABLE_DS_DEPART_TEMPERATURE_LIMIT,         //177        uint8_t            // value: TRUE/FALSE          default: FALSE         
            /// <summary>
            /// This is uint32_t, four bytes, one of the few members wider than 16 bits.
            /// MOW_TIME_TOTAL at 484, the stop-event NUMBER fields at 210 - 219 and
            /// MONITOR_TYPE_ENABLE_BITMAP at 777 are the others.
            /// </summary>
            API_EEPROM_PARAM_ID_ROBOT_WORK_TIME_TOTAL,                      //178        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_BATTERY_CYCLE_NUMBER,                       //179        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ENABLE_DEMO,                                //180        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_AUDIO,                               //181        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_SOFTWARE_CONFIGURATION,                     //182        uint8_t            // value: Software_Configuration_e   default: ULTIMA (0)      Set dedicated values for defined commercial models  
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TURBO_ENABLE,                   //183        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_BUMPER_LEFT_DETECT_TIME,                    //184        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 5          
            API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT,                          //185        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ANTI_THEFT_DETECT,                          //186        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ACCELEROMETER_DEVICE_TYPE,                  //187        uint8_t            // value: ACCELEROMETER_DEVICE_TYPE_NONE            
            API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK,                          //188        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_FINAL_TEST_MAINBOARD_TEST_PERFORM,          //189        uint16_t           // value: -                   default: 0           
            /// <summary>
            /// The ten stop-event records use the same field-by-field layout. Record n has its date
            /// at 189 + n, time at 199 + n, number at 209 + n, count at 219 + n, type at 229 + n,
            /// zone at 239 + n and day count at 249 + n. Record 4 is therefore 193, 203, 213, 223,
            /// 233, 243 and 253.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_1,         //190        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_2,         //191        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_3,         //192        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_4,         //193        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_5,         //194        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_6,         //195        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_7,         //196        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_8,         //197        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_9,         //198        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DATE_10,        //199        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_1,         //200        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_2,         //201        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_3,         //202        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_4,         //203        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_5,         //204        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_6,         //205        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_7,         //206        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_8,         //207        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_9,         //208        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TIME_10,        //209        uint16_t           // value: -                   default: 0           
            /// <summary>
            /// The NUMBER fields are uint32_t, the widest in the stop-event record. DATE, COUNT,
            /// TYPE and ZONE are one byte, and TIME and DAY_COUNT are two.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_1,       //210        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_2,       //211        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_3,       //212        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_4,       //213        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_5,       //214        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_6,       //215        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_7,       //216        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_8,       //217        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_9,       //218        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_NUMBER_10,      //219        uint32_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_1,        //220        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_2,        //221        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_3,        //222        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_4,        //223        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_5,        //224        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_6,        //225        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_7,        //226        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_8,        //227        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_9,        //228        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_COUNT_10,       //229        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_1,         //230        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_2,         //231        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_3,         //232        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_4,         //233        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_5,         //234        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_6,         //235        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_7,         //236        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_8,         //237        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_9,         //238        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_TYPE_10,        //239        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_1,         //240        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_2,         //241        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_3,         //242        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_4,         //243        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_5,         //244        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_6,         //245        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_7,         //246        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_8,         //247        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_9,         //248        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_ZONE_10,        //249        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_1,    //250        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_2,    //251        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_3,    //252        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_4,    //253        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_5,    //254        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_6,    //255        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_7,    //256        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_8,    //257        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_9,    //258        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_EVENT_DAY_COUNT_10,   //259        uint16_t           // value: -                   default: 0           
            /// <summary>
            /// This is uint16_t, 0 - 65535. The per-subzone passage lengths are the separate IDs
            /// 406 - 409.
            /// </summary>
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_MAX,                 //260        uint16_t           // value: 0 - 65535           default: 0          
            API_EEPROM_PARAM_ID_AUTOMATIC_OPERATION_SCAN_MOW_OVERCURRENT_FORWARD_MOVEMENT_SPEED,//261        int8_t             // value: -                   default: -60        Quick-Measure
            API_EEPROM_PARAM_ID_ENABLE_EXTERNAL_DS_ZONE_MAIN,               //262        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            /// <summary>
            /// The explicit 265 skips 263 and 264. Three members inserted after
            /// ENABLE_EXTERNAL_DS_ZONE_MAIN would count 263, 264 and 265, and the third would share
            /// 265 with this member. C# accepts the duplicate, so nothing flags the clash.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PERIMETER_BOARD_CONNECTOR_OK_ZONE_MAIN = 265,//265        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            /// <summary>
            /// The explicit 267 skips 266. Dropping it would make this 266 and move every member
            /// after it down by one, as far as ENABLE_GSM = 305.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_SCAN_BACK_FROM_WIRE = 267,           //267        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN,           //268        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_1, //269        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_2, //270        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_3, //271        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_ADJACENT_GARDEN_ZONE_MAIN_SUBZONE_4, //272        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_SCAN_NARROW_PASSAGE,                 //273        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN,     //274        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False  
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_1,//275        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False  
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_2,//276        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False  
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_3,//277        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False  
            API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_4,//278        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False  
            API_EEPROM_PARAM_ID_ENABLE_MOVEMENT_SPEED_SLOW_NEAR_WIRE,       //279        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_ENABLE_SCAN_IN_MOTION_TURN,                 //280        uint8_t            // value: TRUE/FALSE          default: FALSE     Free/True/False      
            API_EEPROM_PARAM_ID_ENABLE_EDGE_RESCUE_STUCK_ON_WIRE,           //281        uint8_t            // value: TRUE/FALSE          default: FALSE     Free/True/False    
            /// <summary>
            /// These track-number maximums are uint8_t with range 10 - 200 and default 200. The
            /// matching minimums at 63 - 67 are uint16_t, so the two sets differ in width. These
            /// subzone names, and those of the minimums, leave out the ZONE_MAIN part that most
            /// subzone members carry.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_ZONE_MAIN,//282        uint8_t            // value: 10 - 200            default: 200           Number 
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_1,//283        uint8_t            // value: 10 - 200            default: 200           Number
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_2,//284        uint8_t            // value: 10 - 200            default: 200           Number
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_3,//285        uint8_t            // value: 10 - 200            default: 200           Number
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_4,//286        uint8_t            // value: 10 - 200            default: 200           Number
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID,                 //287        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_WIRE_PHASE_DETECTION_WIDTH,                 //288        uint8_t            // value: -                   default: 60       
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_SEARCH_RANGE,       //289        uint8_t            // value: 10 - 240            default: 100       
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_1_PHASE_SHIFT,      //290        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_2_PHASE_SHIFT,      //291        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_3_PHASE_SHIFT,      //292        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_LIFT_CONFIGURATION,                         //293        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ENABLE_TILT_SENSOR,                         //294        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            /// <summary>
            /// Seven-member zone groups run MAIN, A, B, then SUBZONE_1 to SUBZONE_4, here 295 -
            /// 301. PROGRAM_MOW_TIME (417 - 423), AREA (442 - 448) and PROGRAM_INTENSITY (449 -
            /// 455) use the same order, so zone A is always MAIN + 1 and SUBZONE_1 is MAIN + 3.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN,                   //295        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_A,                      //296        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_B,                      //297        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
             API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_1,         //298        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_2,         //299        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_3,         //300        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
             API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_4,         //301        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            /// <summary>
            /// RETRY_NUMBER is one byte, 0 - 10. The following WAIT_TIME needs uint16_t because its
            /// range reaches 1000, and it defaults to 200.
            /// </summary>
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_INVALID_RETRY_NUMBER,           //302        uint8_t            // value: 0 - 10 (Ticks * 10) default: 5          
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_INVALID_RETRY_WAIT_TIME,        //303        uint16_t           // value: 0 - 1000            default: 200          
            /// <summary>
            /// The explicit 305 skips 304, right after WIRE_SIGNAL_INVALID_RETRY_WAIT_TIME at 303.
            /// The value is a GSM bitmap, so several bits can be set at once, and 0 means no bit is
            /// set.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_GSM = 305,                           //305        uint8_t            // value: GSM_BIT_MAP          default: 0        Bitmap         
            API_EEPROM_PARAM_ID_GSM_MSG_ROBOT_OPERATION_DATA_MODE,          //306        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_GSM_ANTI_THEFT_MESSAGE,              //307        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_STOP_MESSAGE,    //308        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_GSM_SERVICE_EMAIL,                   //309        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_TIME_SAFETY_SENSOR,   //310        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ENABLE_SLEEP_MODE_IMMEDIATE_ENTER,          //311        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_BUMPER,                              //312        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_WIRE,                                //313        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_DISABLE_POWER_STATES_MODE,                  //314        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_REAR_BUMPER,                         //315        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_MOW_RPM,                                    //316        uint8_t            // value: TRUE/FALSE          default: E_Soft_MOW_RPM_2500 Mow RPM SW Conf
            /// <summary>
            /// The explicit 320 skips 317, 318 and 319, which follow MOW_RPM at 316.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_LIFT_SENSOR = 320,                   //320        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_WIRE_SIGNAL_TYPE_LEARN,              //321        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_WIRE_SIGNAL_VALID_AMPLITUDE,                //322        uint8_t            // value: 0 - 100             default: 15         
            API_EEPROM_PARAM_ID_ENABE_SCAN_IN_BOTH_DIRECTIONS,              //323        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            /// <summary>
            /// This is a signed percentage from -100 to 100 in int8_t. The default, -100, is the
            /// negative end of the range.
            /// </summary>
            API_EEPROM_PARAM_ID_FORWARD_MOVEMENT_SPEED,                     //324        int8_t             // value: -100 - 0 - 100      default: -100        Percentage
            API_EEPROM_PARAM_ID_ENABLE_DEBUG_LED,                           //325        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_MOW_OVERHEAT_TEMPERATURE,                   //326        int8_t             // value: 0 - 100C            default: 80          
            API_EEPROM_PARAM_ID_ENABLE_TEST_ALT,                            //327        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_AFTER_TURN_TIME,                //328        uint8_t            // value: scanIn_Performace_Auto_e 0 - 1   default: 0           
            API_EEPROM_PARAM_ID_ON_OFF_11,                                  //329        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ENABLE_DRIVE_DRIVER_FAULT_DETECT,           //330        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_MOW_DRIVER_FAULT_DETECT,             //331        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            /// <summary>
            /// By default the capacity DEAD threshold (79%) sits below the LOW threshold at 346
            /// (89%). The voltage pair keeps the same order: DEAD 2600 at 345 and LOW 2760 at 355.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_DEAD_THRESHOLD,            //332        uint8_t            // value: -                   default: 79 = 79%    Percentage
            API_EEPROM_PARAM_ID_ANTI_THEFT_LOCK_ACTIVATE_TIME,              //333        uint8_t            // value: (TICKS_100 * 2) - (TICKS_100 * 50)  default: 5
            API_EEPROM_PARAM_ID_DRIVE_TILT_LEFT_COMPENSATION_INTENSITY,     //334        uint8_t            // value: -                   default: 0         
            API_EEPROM_PARAM_ID_DRIVE_TILT_RIGHT_COMPENSATION_INTENSITY,    //335        uint8_t            // value: -                   default: 0         
            API_EEPROM_PARAM_ID_NEAR_WIRE_LINEAR_AMPLITUDE,                 //336        uint8_t            // value: 0 - 100             default: 75          
            API_EEPROM_PARAM_ID_EDGE_STATE_FOLLOW_WIRE_NEAR_WIRE_FORCE_ENABLE,//337        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_FRONT_WHEEL_ODOMETER,                //338        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_SCAN_LEG_DISTANCE_MIN,                      //339        int8_t             // value: -100 - 100          default: -50         Percentage
            API_EEPROM_PARAM_ID_SCAN_ROBOT_RESCUE_END_LEG_DISTANCE_MIN,     //340        int8_t             // value: -100 - 100          default: 0           Percentage
            API_EEPROM_PARAM_ID_SCAN_LEG_DISTANCE_SMALL_AREA_COUNT_EDGE_RESCUE,//341        int8_t             // value: 0 - 100             default: 10          
            API_EEPROM_PARAM_ID_ROBOT_MODEL_ID,                             //342        uint8_t            // value: Robot_Model_e       default: ULTIMA (0)
            API_EEPROM_PARAM_ID_CHARGE_VOLTAGE_DETECT_TIME,                 //343        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 50          
            API_EEPROM_PARAM_ID_FINAL_TEST_MAINBOARD_IN_CIRCUIT_TEST_PERFORM,//344        uint16_t           // value: -                   default: 0           
            /// <summary>
            /// This is uint16_t, default 2600, which is 160 below the LOW default of 2760 at 355.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_VOLT_DEAD_THRESHOLD,                //345        uint16_t           // value: -                   default: 2600       
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_LOW_THRESHOLD,             //346        uint8_t            // value: -                   default: 89 = 89%    Percentage
            API_EEPROM_PARAM_ID_WIRE_INTERFERENCE_FILTER_WIRE_GAIN,         //347        uint16_t           // value: -                   default: 15          
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_FRONT_OFFSET,              //348        int8_t             // value: -                   default: -6          
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_CURRENT_OFFSET,                 //349        int16_t            // value: -                   default: 50         
            API_EEPROM_PARAM_ID_BATTERY_TYPE,                               //350        uint8_t            // value: _12V_6Ah           default: AUTO     
            /// <summary>
            /// The odometer thresholds come as LOW and HIGH sets. LOW is 351 - 354, HIGH forward
            /// and backward are 359 - 360, and HIGH turn left and right are far off at 427 - 428.
            /// The defaults keep HIGH (800) at twice LOW (400).
            /// </summary>
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_FORWARD,    //351        int16_t            // value: -                   default: 400        Quick-Measure
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_BACKWARD,   //352        int16_t            // value: -                   default: 400        Quick-Measure
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_TURN_LEFT,  //353        int16_t            // value: -                   default: 400        Quick-Measure
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_LOW_TURN_RIGHT, //354        int16_t            // value: -                   default: 400        Quick-Measure
            API_EEPROM_PARAM_ID_BATTERY_VOLT_LOW_THRESHOLD,                 //355        uint16_t           // value: -                   default: 2760         
            API_EEPROM_PARAM_ID_FRONT_WHEEL_MAGNET_NUMBER,                  //356        uint8_t            // value: -                   default: 1          
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_LEFT_CURRENT_NO_LOAD,           //357        int16_t            // value: -                   default: 150       
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_RIGHT_CURRENT_NO_LOAD,          //358        int16_t            // value: -                   default: 150        
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_FORWARD,   //359        int16_t            // value: -                   default: 800        Quick-Measure
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_BACKWARD,  //360        int16_t            // value: -                   default: 800        Quick-Measure
            /// <summary>
            /// The left and right off-current pairs are split across the list. Mow R is at 56 and
            /// mow L at 361. Drive L is at 380 and drive R at 590.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_MOTOR_L_OFF_CURRENT,                    //361        int8_t             // value: -                   default: 2           
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_DISABLE_DEVICE_2,             //362        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_GSM_ROBOT_OPERATION_START_MESSAGE,   //363        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_WARMING_UP_GSM_ALERT_TIME,                  //364        uint16_t           // value: -                   default: 6=4min      In Minutes
            /// <summary>
            /// DEVELOPMENT_1 to _10 take 365 - 374. DEVELOPMENT_11 to _20 are not contiguous with
            /// them and start at 389.
            /// </summary>
            API_EEPROM_PARAM_ID_DEVELOPMENT_1,                              //365        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_2,                              //366        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_3,                              //367        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_4,                              //368        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_5,                              //369        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_6,                              //370        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_7,                              //371        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_8,                              //372        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_9,                              //373        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_10,                             //374        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_ENABLE_ROBOT_BEHAVIOR_SAFE_MODE,            //375        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_WIRE_IN_OUT_COUNT_INVALID_COUNT_MAX,        //376        uint8_t            // value: 0 - 10              default: 5           
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_ECONOMIC_MODE,                //377        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_DEMO_AUTOMATIC_OPERATION_SCAN_TIME,         //378        int8_t             // value: 0 - 999             default: 30         
            API_EEPROM_PARAM_ID_DEMO_CHARGE_TIME,                           //379        int8_t             // value: 0 - 999             default: 30         
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_L_OFF_CURRENT,                  //380        int8_t             // value: -                   default: 2           
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_1_TURN_ANGLE,                //381        int16_t            // value: -                   default: 200        Quick-Measure
            API_EEPROM_PARAM_ID_COPROCESSOR_WIRE_SENSORS_MODE,              //382        uint8_t            // value: Free/Disable        default: Disable       
            API_EEPROM_PARAM_ID_BUMPER_FRONT_DETECT_TIME,                   //383        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 5          
            /// <summary>
            /// BUMPER_PRESS_DETECT_SENSITIVITY_3 sits at 384, ahead of _2 at 478 and _1 at 494. _1
            /// and _2 are documented as 0 - 3, but this one as 0 - 255.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_SENSITIVITY_3,          //384        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_HARD_FAULT_VALUE,                           //385        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_FRONT_WHEEL_SLIPPAGE_DETECT_DISTANCE,       //386        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_BUMPER_DETECT_THRESHOLD,                    //387        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_BUMPER_UNDETECT_THRESHOLD,                  //388        uint8_t            // value: 0 - 255             default: 0          
            /// <summary>
            /// DEVELOPMENT_11 to _20 take 389 - 398, after the bumper thresholds rather than next
            /// to DEVELOPMENT_10 at 374.
            /// </summary>
            API_EEPROM_PARAM_ID_DEVELOPMENT_11,                             //389        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_12,                             //390        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_13,                             //391        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_14,                             //392        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_15,                             //393        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_16,                             //394        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_17,                             //395        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_18,                             //396        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_19,                             //397        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_DEVELOPMENT_20,                             //398        uint8_t            // value: -                   default: 0
            API_EEPROM_PARAM_ID_PROGRAM_DAY_COUNT,                          //399        uint16_t           // value: 0 - 65535           default: 0          
            API_EEPROM_PARAM_ID_PROGRAM_FORCE_EDGE_DAY_NUMBER,              //400        uint8_t            // value: 0 - 255             default: 7          
            API_EEPROM_PARAM_ID_PROGRAM_SETUP_DAY,                          //401        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_LIFT_PRESS_DETECT_THRESHOLD_OFFSET,         //402        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_MAX_DISTANCE,          //403        uint8_t            // value: 0 - 255             default: 150        Quick-Measure
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_DS_SEARCH_THRESHOLD,       //404        uint8_t            // value: 0 - 100             default: 33          
            API_EEPROM_PARAM_ID_ONE_TIME_SETUP_STAGE,                       //405        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_1, //406        uint16_t           // value: 0 - 65535           default: 0          
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_2, //407        uint16_t           // value: 0 - 65535           default: 0          
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_3, //408        uint16_t           // value: 0 - 65535           default: 0          
            API_EEPROM_PARAM_ID_SUBZONE_PASSAGE_LENGTH_ZONE_MAIN_SUBZONE_4, //409        uint16_t           // value: 0 - 65535           default: 0          
            API_EEPROM_PARAM_ID_ON_OFF_9,                                   //410        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            /// <summary>
            /// The DS enables at 411 - 413 and the program-edge enables at 414 - 416 cover only
            /// MAIN, A and B, with no subzone entries. The DS enables default TRUE and the
            /// program-edge enables default FALSE.
            /// </summary>
            API_EEPROM_PARAM_ID_ENABLE_DS_ZONE_MAIN,                        //411        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_DS_ZONE_A,                           //412        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_DS_ZONE_B,                           //413        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_EDGE_ZONE_MAIN,              //414        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_EDGE_ZONE_A,                 //415        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_EDGE_ZONE_B,                 //416        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            /// <summary>
            /// 0 means none, and 1 - 24 are whole hours. Every zone and subzone defaults to 8.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN,                 //417        uint8_t            // value: 0 (None), 1 (1 hour) - 24 (24 hours)     default: 8 (8 hours)
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_A,                    //418        uint8_t            // value: 0 (None), 1 (1 hour) - 24 (24 hours)     default: 8 (8 hours)
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_B,                    //419        uint8_t            // value: 0 (None), 1 (1 hour) - 24 (24 hours)     default: 8 (8 hours)
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_1,       //420        uint8_t            // value: 0 (None), 1 (1 hour) - 24 (24 hours)     default: 8 (8 hours)
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_2,       //421        uint8_t            // value: 0 (None), 1 (1 hour) - 24 (24 hours)     default: 8 (8 hours)
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_3,       //422        uint8_t            // value: 0 (None), 1 (1 hour) - 24 (24 hours)     default: 8 (8 hours)
            API_EEPROM_PARAM_ID_PROGRAM_MOW_TIME_ZONE_MAIN_SUBZONE_4,       //423        uint8_t            // value: 0 (None), 1 (1 hour) - 24 (24 hours)     default: 8  (8 hours)
            API_EEPROM_PARAM_ID_ON_OFF_14,                                  //424        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ENABLE_BUMPER_ASSEMBLED_PREVENT_MOW_RESTART,//425        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_BUMPER_ASSEMBLED_3D_BUMPER_X_THRESHOLD,     //426        uint8_t            // value: 0 - 255             default: 15          
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_TURN_LEFT, //427        int16_t            // value: -                   default: 800        Quick-Measure
            API_EEPROM_PARAM_ID_FRONT_WHEEL_ODOMETER_SIGNAL_HIGH_TURN_RIGHT,//428        int16_t            // value: -                   default: 800        Quick-Measure
            API_EEPROM_PARAM_ID_SLIPPAGE_MOVEMENT_DIRECTION_ENABLE,         //429        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_BUMPER_ASSEMBLED_3D_BUMPER_YZ_THRESHOLD,    //430        uint8_t            // value: 0 - 255             default: 20          
            API_EEPROM_PARAM_ID_ENABLE_ENABLE_COPROCESSOR_SHUNT_CONTROL,    //431        uint8_t            // value: TRUE/FALSE          default: TRUE       Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_AUTOMATIC_OPERATION_MOW_TIME_LIMIT,  //432        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_STATE_IGNORE,              //433        int8_t             // value: 0 - 100 (in %)      default: 0          
            API_EEPROM_PARAM_ID_LIFT_FRONT_LEFT_SENSOR_CALIBRATION_IDLE,    //434        int8_t             // value: -                   default: 0         
            API_EEPROM_PARAM_ID_LIFT_FRONT_RIGHT_SENSOR_CALIBRATION_IDLE,   //435        int8_t             // value: -                   default: 0         
            /// <summary>
            /// These are the zone A and zone B counterparts of the main-zone scan-in-motion
            /// settings at 21, 26 and 34. The order here is ENABLE_DISTANCE A and B,
            /// TANGENT_DISTANCE A and B, then ENABLE A and B.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_A,      //436        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_DISTANCE_ZONE_B,      //437        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_A,     //438        uint8_t            // value: 0 - 10              default: 3           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TANGENT_DISTANCE_ZONE_B,     //439        uint8_t            // value: 0 - 10              default: 3           
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_A,               //440        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_B,               //441        uint8_t            // value: TRUE/FALSE          default: FALSE        Free/True/False
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN,                             //442        uint16_t           // value: 0 - 65535           default: 0           
            API_EEPROM_PARAM_ID_AREA_ZONE_A,                                //443        uint32_t           // value: 0 - 65535           default: 0           
            API_EEPROM_PARAM_ID_AREA_ZONE_B,                                //444        uint16_t           // value: 0 - 65535           default: 0           
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_1,                   //445        uint16_t           // value: 0 - 65535           default: 0           
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_2,                   //446        uint16_t           // value: 0 - 65535           default: 0           
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_3,                   //447        uint16_t           // value: 0 - 65535           default: 0           
            API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_4,                   //448        uint16_t           // value: 0 - 65535           default: 0           
            /// <summary>
            /// 0 means none, and 1 - 10 otherwise. Every zone and subzone defaults to 0, which is
            /// none.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN,                //449        uint8_t            // value: 0 (None), 1 - 10   default: 0     
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_A,                   //450        uint8_t            // value: 0 (None), 1 - 10    default: 0    
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_B,                   //451        uint8_t            // value: 0 (None), 1 - 10    default: 0    
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_1,      //452        uint8_t            // value: 0 (None), 1 - 10    default: 0    
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_2,      //453        uint8_t            // value: 0 (None), 1 - 10    default: 0    
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_3,      //454        uint8_t            // value: 0 (None), 1 - 10    default: 0    
            API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_4,      //455        uint8_t            // value: 0 (None), 1 - 10   default: 0     
            API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_DAY,                       //456        uint8_t            // value: 0 - 255            default: 3          
            /// <summary>
            /// Some members name an enum type in place of a C width: AreaFormat_e here,
            /// robotBrand_e at 488, gsmType_e at 493, gsmNetworkJalvemexType_e at 495, resetCause_e at
            /// 778, and the stop-reason, installation and one-time-setup types. Their storage width
            /// is not written in this file. This one documents NONE (0) and METER (1) and gives no
            /// default.
            /// </summary>
            API_EEPROM_PARAM_ID_AREA_FORMAT,                                //457        AreaFormat_e       // value: NONE (0) - METER (1)
            /// <summary>
            /// The range -2700 to +2699 spans 5400 values, far beyond a byte, hence int16_t. The
            /// default is 1500.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_TURN_ANGLE,                  //458        int16_t            // value: -2700 to + 2699     default: 1500  Quick-Measure
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_CURVE_RADIUS,                //459        int16_t            // value: -                   default: 2000  Quick-Measure
            /// <summary>
            /// The range -1500 to 1500 is held in int16_t, and the default 750 is half the positive
            /// limit.
            /// </summary>
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_BACKWARD_DISTANCE_MIN,       //460        int16_t            // value: -1500 - 1500        default: 750   Percentage
            API_EEPROM_PARAM_ID_BATTERY_CAPACITY_MAX,                       //461        uint16_t           // value: -                   default: 4300   Quick-Measure
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_MOVEMENT_DISTANCE_RANDOM,    //462        uint8_t            // value: TRUE/FALSE          default: FALSE
            /// <summary>
            /// The rear lift calibrations run right then left (463, 464), the reverse of the front
            /// pair at 434 - 435. Pairing by ID offset would mismatch sides.
            /// </summary>
            API_EEPROM_PARAM_ID_LIFT_REAR_RIGHT_SENSOR_CALIBRATION_IDLE,    //463        int8_t             // value: -                   default: 0          
            API_EEPROM_PARAM_ID_LIFT_REAR_LEFT_SENSOR_CALIBRATION_IDLE,     //464        int8_t             // value: -                   default: 0          
            API_EEPROM_PARAM_ID_ENABLE_REAR_BUMPER_MOVEMENT_BACKWARD,       //465        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            /// <summary>
            /// The explicit 467 skips 466, which follows ENABLE_REAR_BUMPER_MOVEMENT_BACKWARD at
            /// 465.
            /// </summary>
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_HORIZONTAL_ANGLE = 467,//467        int16_t            // value: 0 - 90              default: 0          
            API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_VERTICAL_ANGLE,   //468        int16_t            // value: 0 - 90              default: 0          
            API_EEPROM_PARAM_ID_ON_OFF_8,                                   //469        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_SPEED,                 //470        uint8_t            // value: 25 (25%) to 100 (100%)  default: 25  (25%)
            /// <summary>
            /// The P, P2 and D factors share the range 0 - 200 and all default to 100, the middle
            /// of that range.
            /// </summary>
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_PID_P_FACTOR,          //471        uint8_t            // value: 0 - 200             default: 100        Amp-Factor
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_PID_P2_FACTOR,         //472        uint8_t            // value: 0 - 200             default: 100        Amp-Factor
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_PID_D_FACTOR,          //473        uint8_t            // value: 0 - 200             default: 100        Amp-Factor
            /// <summary>
            /// The far threshold defaults to 20 and the close threshold at 475 to 10. Both are 0 -
            /// 100.
            /// </summary>
            API_EEPROM_PARAM_ID_DS_DETECTION_BLE_FAR_THR,                   //474        uint8_t            // value: 0 - 100             default: 20          
            API_EEPROM_PARAM_ID_DS_DETECTION_BLE_CLOSE_THRESHOLD,           //475        uint8_t            // value: 0 - 100             default: 10          
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_ON_WIRE_CONTROL_RLD_MAX,        //476        uint8_t            // value: 0 - 100             default: 0          
            API_EEPROM_PARAM_ID_GSM_FIRST_TIME_ACTIVATION,                  //477        uint8_t            // value: TRUE/FALSE          default: FALSE     Free/True/False   
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_SENSITIVITY_2,          //478        uint8_t            // value: BUMPER_SENSITIVITY_DISABLE(0) - BUMPER_SENSITIVITY_3(3)       
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_MOVEMENT_DISTANCE,           //479        int16_t            // value: -                   default: 15         
            API_EEPROM_PARAM_ID_EDGE_DS_BYPASS_1_CURVE_RADIUS,              //480        int16_t            // value: -                   default: 0  (None)
            API_EEPROM_PARAM_ID_WIRE_GAIN_FORMULA_B,                        //481        int8_t             // value: -c - 10             default: -3          
            /// <summary>
            /// The two mow motors default to opposite values: left is Direction_Left (1) and right
            /// at 483 is Direction_Right (0). Both are int8_t.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_MOTOR_LEFT_DIRECTION,                   //482        int8_t             // value: Direction_Right (0)                      default: Direction_Left (1)         
            API_EEPROM_PARAM_ID_MOW_MOTOR_RIGHT_DIRECTION,                  //483        int8_t             // value: Direction_Right (0)                      default: Direction_Right (0)       
            API_EEPROM_PARAM_ID_MOW_TIME_TOTAL,                             //484        uint32_t           // value: -                   default: 0          
            API_EEPROM_PARAM_ID_ENABLE_MOW_MOTOR_THERMISTOR_LEFT,           //485        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_MOW_MOTOR_THERMISTOR_RIGHT,          //486        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
             API_EEPROM_PARAM_ID_ACCELEROMETER_CALIBRATION_TEMPERATURE,      //487        int8_t             // value: (-20) - 40          default: 0          
            API_EEPROM_PARAM_ID_ROBOT_BRAND_ID,                             //488        robotBrand_e       // value: -   
            API_EEPROM_PARAM_ID_SLOPE_DETECT_THRESHOLD,                     //489        uint8_t            // value: 0 - 40              default: 0         
            API_EEPROM_PARAM_ID_DRIVE_TILT_COMPENSATION_TILT_ANGLE_MIN,     //490        uint8_t            // value: 0 - 40              default: 15         
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_BACKWARD_TURN_LEFT_TIME,     //491        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 30         
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_BACKWARD_TURN_RIGHT_TIME,    //492        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 30         
            API_EEPROM_PARAM_ID_GSM_TYPE,                                   //493        gsmType_e          // value: SIM900 (0)   
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_SENSITIVITY_1,          //494        uint8_t            // value: BUMPER_SENSITIVITY_DISABLE(0) - BUMPER_SENSITIVITY_3(3)       
            API_EEPROM_PARAM_ID_GSM_JALVEMEX_NETWORK_TYPE,                     //495        gsmNetworkJalvemexType_e // value: CDMA (0)    
            API_EEPROM_PARAM_ID_ACCELEROMETER_TEMPERATURE_COMPENSATION_INTENSITY,//496    uint8_t          // value: -                   default: 0        
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_THRESHOLD,//497    uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_ENABLE_DS_DETECT_BLUETOOTH_RSSI_LEARN,      //498        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_OFFSET,            //499        uint8_t            // value: 0 - 100             default: 50         
            API_EEPROM_PARAM_ID_DISABLE_MONITOR,                            //500        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False
            API_EEPROM_PARAM_ID_STOP_BUTTON_FILTER,                         //501        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_DISTANCE_BEFORE_BACKDOCKING_RESTART,//502        int16_t            // value: -100 - 1000         default: 250        Quick-Measure
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_REQUIRED_DISTANCE, //503        int8_t             // value: 0 - 100(meters)     default: 0          
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_MIN_DISTANCE_AFTER_DS_BYPASS,//504        int8_t             // value: 0 - 100             default: 30         
            API_EEPROM_PARAM_ID_DS_PAIRING_COMPLETE,                        //505        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_DS_SIGNAL_DETECT_BWD_MOVEMENT_DISTANCE,     //506        uint8_t            // value: -                   default: 26          
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_BACKWARD_TURN_PERFORM_COUNTER_MAX,//507    uint8_t            // value: -                   default: 4      
            API_EEPROM_PARAM_ID_SYSTEM_RESET_SYSTEM_KILL_SWITCH,            //508        uint8_t            // value: TRUE/FALSE          default: FALSE       
            API_EEPROM_PARAM_ID_TIME_DATE_SET_FORCE,                        //509        uint8_t            // value: TRUE/FALSE          default: FALSE      
            API_EEPROM_PARAM_ID_FOLLOW_NEAR_WIRE_TRACK_ACQ_MAX_RLD,         //510        uint8_t            // value: 0 - 100             default: 0          
            API_EEPROM_PARAM_ID_ENABLE_REAR_BUMPER_MOVEMENT_TURN,           //511        uint8_t            // value: TRUE/FALSE          default: FALSE       Free/True/False 
            API_EEPROM_PARAM_ID_BATTERY_STATE_IGNORE,                       //512        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_ENABLE_SLEEP_WAKEUP_FROM_PC_COMMUNICATION,  //513        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            /// <summary>
            /// Only 0 and 1 are documented, with default 0.
            /// </summary>
            API_EEPROM_PARAM_ID_TIME_FORMAT,                                //514        uint8_t            // value: 0 - 1               default: 0
            /// <summary>
            /// The explicit 516 skips 515, which follows TIME_FORMAT at 514.
            /// </summary>
            API_EEPROM_PARAM_ID_MOW_MOTOR_START_VOLT_DEFAULT = 516,         //516        uint8_t            // value: -255 - 255          default: 190        Amp-Factor
            API_EEPROM_PARAM_ID_MOW_MOTOR_START_PWM_STEP_DEFAULT,           //517        uint8_t            // value: 1 - 30              default: 3          
            API_EEPROM_PARAM_ID_CHARGE_END_BATTERY_PERCENT,                 //518        uint8_t            // value: 0 - 100             default: 80         
            /// <summary>
            /// The stored value is a plain percent-style number (default 80). It is separate from
            /// BATTERY_REQUIRED_RSOC_FULLY_CHARGED (99) and DEPTH_OF_DISCHARGE (79) at 525 and 526.
            /// </summary>
            API_EEPROM_PARAM_ID_DEMO_SEQUENCE_TIME,                         //519        int8_t             // value: 0 - 999             default: 15         
            API_EEPROM_PARAM_ID_BUMPER_RIGHT_DETECT_TIME,                   //520        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 5          
            API_EEPROM_PARAM_ID_BUMPER_REAR_DETECT_TIME,                    //521        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 1          
            API_EEPROM_PARAM_ID_SCAN_WIRE_CROSS_DISTANCE,                   //522        uint8_t            // value: -                   default: 75         
            API_EEPROM_PARAM_ID_LANGUAGE,                                   //523        uint8_t            // value:Language_English (0) default: 0 (English) 
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_OPERATION_STOP_SAFETY_SENSOR_ROBOT_RESCUE,//524    uint8_t            // value: TRUE/FALSE          default: FALSE Free/True/False
            API_EEPROM_PARAM_ID_BATTERY_REQUIRED_RSOC_FULLY_CHARGED,        //525        uint8_t            // value: -                   default: 99          
            API_EEPROM_PARAM_ID_BATTERY_REQUIRED_DEPTH_OF_DISCHARGE,        //526        uint8_t            // value: -                   default: 79  
            API_EEPROM_PARAM_ID_ANTI_THEFT_PASSWORD,                        //527        uint8_t            // value: (00000 - 65535)     default: 65535
             API_EEPROM_PARAM_ID_BLUETOOTH_ADVERTISING_CHANNEL_MODE,             //528        uint8_t            // value: TRUE/FALSE                       default: FALSE Free/True/False
            /// <summary>
            /// The comment gives the type automaticOperationStopReason_e and the default
            /// AOSR_UNDEFINED, but no width. The stop-reason log entries at 667 - 676 and 717 - 726
            /// hold the same enum and are documented as uint8_t.
            /// </summary>
            API_EEPROM_PARAM_ID_AUTOMATIC_OPERATION_STOP_REASON,            //529        automaticOperationStopReason_e      default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_ANTI_THEFT_PASSWORD_COUNT,                  //530        uint8_t            // value: 0 - 255             default: 0
            API_EEPROM_PARAM_ID_ENABLE_BATTERY_CHARGE_REST,                 //531        uint8_t            // value: TRUE/FALSE          default: TRUE   Free/True/False
            API_EEPROM_PARAM_ID_BATTERY_ERROR_MAX_THRESHOLD,                //532        uint8_t            // value: 0 - 100             default: 0
            /// <summary>
            /// The charge settings at 533 - 538 are uint16_t in milliamps or millivolts per their
            /// comments, so each tops out at 65,535, which is 65.535 A or V. By default the IC
            /// maximum (9,000 mA) is nine times the pre-charge current (1,000 mA). The restart
            /// current (700 mA) sits below the stage 3 to 4 current (2,000 mA).
            /// </summary>
            API_EEPROM_PARAM_ID_CHARGE_CURRENT_IC_MAX,                      //533        uint16_t           // value: 0 - 65,535 milliamp default:  9,000
            API_EEPROM_PARAM_ID_CHARGE_PRE_CHARGE_CURRENT,                  //534        uint16_t           // value: 0 - 65,535 milliamp default:  1,000
            /// <summary>
            /// The first two stage thresholds are voltages, with defaults rising from 9,000 mV to
            /// 11,000 mV at 536. The stage 3 to 4 threshold at 537 is a current instead.
            /// </summary>
            API_EEPROM_PARAM_ID_CHARGE_STAGE_1_TO_2_VOLT_THRESHOLD,         //535        uint16_t           // value: 0 - 65,535 millivolt default:  9,000
            API_EEPROM_PARAM_ID_CHARGE_STAGE_2_TO_3_VOLT_THRESHOLD,         //536        uint16_t           // value: 0 - 65,535 millivolt default: 11,000
            API_EEPROM_PARAM_ID_CHARGE_STAGE_3_TO_4_CURRENT_THRESHOLD,      //537        uint16_t           // value: 0 - 65,535 milliamp default:  2,000
            API_EEPROM_PARAM_ID_CHARGE_CURRENT_RESTART,                     //538        uint16_t           // value: 0 - 65,535 milliamp default:    700
            API_EEPROM_PARAM_ID_ENABLE_VISION,                              //539        uint8_t            // value: TRUE/FALSE          default: FALSE   Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_MAINBOARD_STANDALONE,                //540        uint8_t            // value: TRUE/FALSE          default: FALSE   Free/True/False     	 
            API_EEPROM_PARAM_ID_ENABLE_SOFTWARE_UPDATE_FAULT_DETECT,        //541        uint8_t            // value: TRUE/FALSE          default: TRUE    Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_AUTO_OPER_BUFFER,                    //542        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_WIRE_SIGNAL_VALID_CHECK_AUTOMATIC_OPEREATION_START,//543        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ENABLE_DEBUG_COPROCESSOR_2,                 //544        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_ON_OFF_12,                                  //545        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ENABLE_SYSTEM_DISABLE_DEVICE,               //546        uint8_t            // value: TRUE/FALSE          default: TRUE      Free/True/False
            API_EEPROM_PARAM_ID_BUMPER_IGNORE_TIME_DRIVE_ACTIVE_THRESHOLD,  //547        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 6          
            /// <summary>
            /// The counter is one byte, 0 - 255. The matching HARD_FAULT_DETECT flag follows at
            /// 549, and HARD_FAULT_VALUE is far off at 385.
            /// </summary>
            API_EEPROM_PARAM_ID_HARD_FAULT_COUNTER,                         //548        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_HARD_FAULT_DETECT,                          //549        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_BUMPER_IGNORE_TIME_LIFT_DETECT_THRESHOLD,   //550        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 10         
            API_EEPROM_PARAM_ID_ENABLE_BUMPER_LIFT_DETECTE,                 //551        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_BUMPER_IGNORE_TIME_LIFT_REAR_FORWARD_MOVEMENT,//552        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 20         
            API_EEPROM_PARAM_ID_CUSTOM_SCHEDULER,                           //553        uint8_t            // value: TRUE/FALSE          default: FALSE (Normal Days) Free/True/False
            API_EEPROM_PARAM_ID_PROGRAM_SCHEDULER_ON_OFF,                   //554        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_PREVIOUS_OPER_DATE,                         //555        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_PREVIOUS_OPER_TIME,                         //556        uint16_t           // value: -                   default: 0           
            /// <summary>
            /// This member and the next two are named API_EEPROM_PARAM_ without the ID_ part. So
            /// are ENABLE_BUMPER_BY_LIFT_LOAD_DETECT at 573 and its ALL_MOVEMENTS variant at 776. A
            /// search on the API_EEPROM_PARAM_ID_ prefix misses all five.
            /// </summary>
            API_EEPROM_PARAM_ENABLE_WIRE_SIGNAL_NOISE_FILTER_FAR_FROM_WIRE, //557        uint8_t            // value: TRUE/FALSE          default: TRUE      Free/True/False
            API_EEPROM_PARAM_ENABLE_CHARGE_CURRENT_TEMPERATURE_LIMIT,       //558        uint8_t            // value: TRUE/FALSE          default: TRUE      Free/True/False
            API_EEPROM_PARAM_CHARGE_REST_COUNTER,                           //559        uint16_t           // value: 0 - 65,535          default: 0          
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_FIX_MAX,//560        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_REQUIRED_DISTANCE_ERROR_MAX,//561        int8_t             // value: 0 - 10              default: 1          
            API_EEPROM_PARAM_ID_GSM_APN_TYPE,                               //562        uint8_t            // value: SIM900 (0)          default: Free/True/False
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_RATIO_THRESHOLD_FORWARD,//563        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_RATIO_THRESHOLD_BACKWARD,//564        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_BUMPER_PRESS_DETECT_RATIO_THRESHOLD_TURN,   //565        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_FRONT_DETECT_TIME,     //566        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 10         
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_LEFT_DETECT_TIME,      //567        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 20         
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_RIGHT_DETECT_TIME,     //568        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 30         
            API_EEPROM_PARAM_ID_BUMPER_BY_AXIS_RATIO_REAR_DETECT_TIME,      //569        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 10         
            API_EEPROM_PARAM_ID_MOW_DECK_HEIGHT,                            //570        uint8_t            // value: BUMPER_SENSITIVITY_DISABLE(0) - BUMPER_SENSITIVITY_3(3)       
            API_EEPROM_PARAM_ID_ROBOT_OPERATION_GSM_MSG_SEND_DEMO_MODE_ENABLE,//571       uint8_t            // value: TRUE/FALSE          default: FALSE Free/True/False
            /// <summary>
            /// The documented values are 0 and 3 - 100. 1 and 2 fall outside them even though the
            /// byte can hold them.
            /// </summary>
            API_EEPROM_PARAM_ID_CHARGE_FORCE_REST_NEXT_DEPART_DELAY_MIN,    //572        uint8_t            // value: 0 - 100 (0, 3-100)          default: 0          
            API_EEPROM_PARAM_ENABLE_BUMPER_BY_LIFT_LOAD_DETECT,             //573        uint8_t            // value: FALSE/TRUE          default: FALSE
            API_EEPROM_PARAM_ID_BUMPER_LOCK_ENABLE,                         //574        uint8_t            // value: true/false          default: true       	 
            /// <summary>
            /// This MAX is int8_t and documented directly in Celsius, -31 to 60.
            /// DEPART_TEMPERATURE_MIN at 176 is uint8_t and documented on a scale starting at 0, so
            /// the two are not read the same way.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_DS_DEPART_TEMPERATURE_MAX,          //575        int8_t             // value: -31 - 60 C          default: 0          
            /// <summary>
            /// The comment types this as bool rather than uint8_t, and likewise BATTERY_DOOR_ENABLE
            /// at 577. Both default to false.
            /// </summary>
            API_EEPROM_PARAM_ID_UI_DOOR_ENABLE,                             //576        bool               // value: true/false          default: false       	 
            API_EEPROM_PARAM_ID_BATTERY_DOOR_ENABLE,                        //577        bool               // value: true/false          default: false       	 
            API_EEPROM_PARAM_ID_COPROCESSOR_COMMUNICATION_PROBLEM_DETECT_THRESHOLD,//578        int16_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_OPERATION_STOP_REASON,               //579        systemOperationStopReason_e      default: SOSR_UNDEFINED
            /// <summary>
            /// This is a zone bitmap with default 0, unlike the plain one-byte zone fields of the
            /// previous-operation log at 656 - 665 and 707 - 716.
            /// </summary>
            API_EEPROM_PARAM_ID_PREVIOUS_OPER_ZONE,                         //580        uint8_t            // value: - (Zone Bitmap)     default: 0     
            API_EEPROM_PARAM_ID_COPROCESSOR_SYSTEM_SHUTDOWN_ENABLE,         //581        uint8_t            // value: true/false          default: true       	 
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_REAR_OFFSET,               //582        int8_t             // value: -                   default: -6          
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_FAR_OFFSET,//583        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_CLOSE_LEARN_EDGE_OFFSET,//584        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_MAX_TEMP,                  //585        uint8_t            // value: 0 - 65,535 (Celsius degree) default: 57
            API_EEPROM_PARAM_ID_CHARGE_HIGH_TEMP_COOLDOWN_MIN,              //586        uint16_t           // value: -                   default: 10        
            API_EEPROM_PARAM_ID_CHARGE_SUSPEND_HIGH_TEMP_TIMEOUT,           //587        uint16_t           // value: -                   default: 2   
            /// <summary>
            /// The OTC threshold defaults to 55 and the recovery at 589 to 50, leaving a 5 degree
            /// gap. Both are documented in Celsius within 0 - 255.
            /// </summary>
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_OTC_THRESHOLD,             //588        uint8_t            // value: 0 - 255 (celsius)   default: 55                            60
            API_EEPROM_PARAM_ID_BATTERY_CHARGING_OTC_RECOVERY,              //589        uint8_t            // value: 0 - 255 (celsius)   default: 50          
            API_EEPROM_PARAM_ID_DRIVE_MOTOR_R_OFF_CURRENT,                  //590        int8_t             // value: -                   default: 2          
            API_EEPROM_PARAM_ID_SCAN_BACK_FROM_WIRE_DISTANCE,               //591        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SCAN_NARROW_PASSAGE_LENGTH,                 //592        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SCAN_NARROW_PASSAGE_WIDTH,                  //593        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SCAN_FOLLOW_WIRE_DISTANCE_LIMIT,            //594        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_ON_OFF_5,                                   //595        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            /// <summary>
            /// Only two values are documented for each speed: 25 or 100 here, and 50 or 100 for
            /// FOLLOW_NEAR_WIRE_SPEED, both as percent. FOLLOW_WIRE_BACKWARD_SPEED at 470 instead
            /// allows the whole span 25 - 100.
            /// </summary>
            API_EEPROM_PARAM_ID_FOLLOW_ON_WIRE_SPEED,                       //596        uint8_t            // value: 25(25%) or 100(100%)      default: 25
            API_EEPROM_PARAM_ID_FOLLOW_NEAR_WIRE_SPEED,                     //597        uint8_t            // value: 50(50%) or 100(100%)      default: 50
            /// <summary>
            /// Heading is 0 and RLD is 1. The default is Heading.
            /// </summary>
            API_EEPROM_PARAM_ID_FOLLOW_WIRE_CONTROL_TYPE,                   //598        uint8_t            // value: Heading (0) or RLD (1)    default: Heading
            API_EEPROM_PARAM_ID_EDGE_QUARTER_MIN,                           //599        int8_t             // value: -                         default: 0          
            API_EEPROM_PARAM_ID_EDGE_QUARTER_MAX,                           //600        int8_t             // value: -                         default: 1          
            API_EEPROM_PARAM_ID_ON_OFF_6,                                   //601        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ON_OFF_7,                                   //602        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ON_OFF_13,                                  //603        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_ENABLE_CHARGE_CURRENT_TEMPERATURE_LOGIC,    //604        uint8_t            // value: TRUE/FALSE              default: FALSE      Free/True/False    
            /// <summary>
            /// These are seven per-range values, with defaults falling from range 1 to range 7:
            /// 10,000, 9,500, 9,100, 8,700, 8,600, 4,900, 2,000. The temperature bands behind range
            /// numbers 1 - 7 are not defined in this enum.
            /// </summary>
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_1,          //605        uint16_t           // value: 0 - 65,535 millivolt    default: 10,000
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_2,          //606        uint16_t           // value: 0 - 65,535 millivolt    default: 9,500
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_3,          //607        uint16_t           // value: 0 - 65,535 millivolt    default: 9,100
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_4,          //608        uint16_t           // value: 0 - 65,535 millivolt    default: 8,700
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_5,          //609        uint16_t           // value: 0 - 65,535 millivolt    default: 8,600
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_6,          //610        uint16_t           // value: 0 - 65,535 millivolt    default: 4,900
            API_EEPROM_PARAM_ID_CHARGE_IC_CURRENT_BY_TEMP_RANGE_7,          //611        uint16_t           // value: 0 - 65,535 millivolt    default: 2,000
            API_EEPROM_PARAM_ID_CHARGE_IC_TEMP_HYSTERESIS,                  //612        uint16_t           // value: 0 - 65,535 Celsius degree  default: 12

            /// <summary>
            /// This is 613, one past CHARGE_IC_TEMP_HYSTERESIS. The blank line above does not
            /// affect numbering.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_DETECT_TIME_WIRE_FOLLOW,             //613        uint8_t            // value: 0 - 250 (In Ticks * 10) default: 100         
            API_EEPROM_PARAM_ID_ENABLE_BATTERY_AUTO_SHIP,                   //614        uint8_t            // value: TRUE/FALSE          default: TRUE        Free/True/False
            API_EEPROM_PARAM_ID_DEMO_MODE_TYPE,                             //615        uint8_t            // value: 0 - demoModeType_e  default: 0
            /// <summary>
            /// The default MIN calibration (190) is numerically larger than the default MAX at 617
            /// (60). Code that compares the two cannot assume MIN is less than MAX.
            /// </summary>
            API_EEPROM_PARAM_ID_MOWING_HEIGHT_MIN_CALIBRATION_VALUE,        //616        uint8_t            // value: -                   default: 190         
            API_EEPROM_PARAM_ID_MOWING_HEIGHT_MAX_CALIBRATION_VALUE,        //617        uint8_t            // value: -                   default: 60         
            API_EEPROM_PARAM_ID_FRONT_WHEEL_SLIPPAGE_DETECT_DISTANCE_EDGE,  //618        uint8_t            // value: -                   default: 5          
            API_EEPROM_PARAM_ID_ENABLE_START_DEBUG,                         //619        uint8_t            // value: TRUE/FALSE          default: TRUE         Free/True/False
            API_EEPROM_PARAM_ID_BATTERY_WSOC_MIN_START,                     //620        uint8_t            // value: -       
            API_EEPROM_PARAM_ID_BATTERY_VOLTAGE_PERCENT_MIN_START,          //621        uint8_t            // value: -       
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_AUTOMATIC_DEPART_NONE_STOP,  //622        uint8_t            // value: TRUE/FALSE          default: FALSE      Free/True/False
            API_EEPROM_PARAM_ID_BATTERY_SHUTDOWN_MODE,                      //623        uint8_t            // value: -                   default: 0      
            API_EEPROM_PARAM_ID_ENABLE_BLUETOOTH_DUAL_COMMUNICATION,        //624        uint8_t            // value: -                   default: FALSE 
            API_EEPROM_PARAM_ID_INSTALLATION_BY,                            //625        installationBy_e           default: INSTALLATION_BY_DEALERSHIP(0) 
            /// <summary>
            /// The previous-operation log holds twenty records in two separate blocks. For records
            /// 1 to 10: start date 625 + n, start time 635 + n, stop time 645 + n, zone 655 + n,
            /// and stop reason 666 + n, one past the cyclic buffer index. Records 11 to 20 use
            /// other offsets (see START_DATE_11), so no single stride yields a record's IDs.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_1,     //626        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_2,     //627        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_3,     //628        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_4,     //629        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_5,     //630        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_6,     //631        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_7,     //632        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_8,     //633        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_9,     //634        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_10,    //635        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_1,     //636        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_2,     //637        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_3,     //638        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_4,     //639        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_5,     //640        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_6,     //641        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_7,     //642        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_8,     //643        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_9,     //644        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_10,    //645        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_1,      //646        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_2,      //647        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_3,      //648        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_4,      //649        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_5,      //650        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_6,      //651        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_7,      //652        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_8,      //653        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_9,      //654        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_10,     //655        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_1,           //656        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_2,           //657        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_3,           //658        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_4,           //659        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_5,           //660        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_6,           //661        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_7,           //662        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_8,           //663        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_9,           //664        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_10,          //665        uint8_t            // value: -                   default: 0           
            /// <summary>
            /// This sits between the two halves of the log at 666, after ZONE_10 and before
            /// STOP_REASON_1. It is a single byte documented as 0 - 255.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLIC_BUFFER_INDEX,//666        uint8_t            // value: 0 - 255             default: 0          
            /// <summary>
            /// Stop reasons 1 - 10 are 666 + n, so STOP_REASON_1 is 667. Each holds an
            /// automaticOperationStopReason_e member in one byte, and the default is
            /// AOSR_UNDEFINED.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_1,    //667        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_2,    //668        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_3,    //669        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_4,    //670        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_5,    //671        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_6,    //672        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_7,    //673        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_8,    //674        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_9,    //675        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_10,   //676        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            /// <summary>
            /// The second block of the log holds records 11 to 20: start date 666 + n, start time
            /// 676 + n, stop time 686 + n, zone 696 + n, stop reason 706 + n. Record 12 uses 678,
            /// 688, 698, 708 and 718, while record 2 uses 627, 637, 647, 657 and 668.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_11,    //677        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_12,    //678        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_13,    //679        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_14,    //680        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_15,    //681        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_16,    //682        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_17,    //683        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_18,    //684        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_19,    //685        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_DATE_20,    //686        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_11,    //687        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_12,    //688        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_13,    //689        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_14,    //690        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_15,    //691        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_16,    //692        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_17,    //693        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_18,    //694        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_19,    //695        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_START_TIME_20,    //696        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_11,     //697        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_12,     //698        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_13,     //699        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_14,     //700        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_15,     //701        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_16,     //702        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_17,     //703        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_18,     //704        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_19,     //705        uint16_t           // value: -                   default: 0            
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_TIME_20,     //706        uint16_t           // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_11,          //707        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_12,          //708        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_13,          //709        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_14,          //710        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_15,          //711        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_16,          //712        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_17,          //713        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_18,          //714        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_19,          //715        uint8_t            // value: -                   default: 0            
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_ZONE_20,          //716        uint8_t            // value: -                   default: 0           
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_11,   //717        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_12,   //718        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_13,   //719        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_14,   //720        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_15,   //721        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_16,   //722        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_17,   //723        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_18,   //724        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_19,   //725        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_STOP_REASON_20,   //726        uint8_t            // value: automaticOperationStopReason_e  default: AOSR_UNDEFINED
            API_EEPROM_PARAM_ID_WIRE_GAIN_FILTER_INTENSITY,                 //727        int8_t             // value: 0 - 100             default: 20          
            API_EEPROM_PARAM_ID_EDGE_FOLLOW_NEAR_WIRE_LINEAR_AMPLITUDE_CUSTOM,//728        uint8_t            // value: 0 - 100             default: 0          
            API_EEPROM_PARAM_ID_ENABLE_PROGRAM_INTENSE_MODE,                //729        uint8_t            // value: TRUE/FALSE          default: FALSE  Free/True/False
            /// <summary>
            /// LIMIT takes 10 - 60 and ELAPSED_DAYS at 731 takes 0 - 60. Both default to 30, so by
            /// default the elapsed count starts equal to the limit.
            /// </summary>
            API_EEPROM_PARAM_ID_PROGRAM_INTENSE_MODE_ELAPSED_DAYS_LIMIT,    //730        uint8_t            // value: 10 - 60             default: 30         
            API_EEPROM_PARAM_ID_PROGRAM_INTENSE_MODE_ELAPSED_DAYS,          //731        uint8_t            // value: 0 - 60              default: 30         
            /// <summary>
            /// The cycle IDs for all twenty log records form one unbroken run at 731 + n, placed
            /// after the intense-mode settings. Record 1 is 732 and record 20 is 751.
            /// </summary>
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_1,       //732        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_2,       //733        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_3,       //734        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_4,       //735        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_5,       //736        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_6,       //737        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_7,       //738        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_8,       //739        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_9,       //740        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_10,      //741        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_11,      //742        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_12,      //743        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_13,      //744        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_14,      //745        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_15,      //746        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_16,      //747        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_17,      //748        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_18,      //749        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_19,      //750        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_PREVIOUS_OPERATION_CYCLE_ID_20,      //751        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SCAN_CORNER_DETECT_DISTANCE,                //752        uint8_t            // value: -                   default: 0          
            API_EEPROM_PARAM_ID_DS_DETECT_BLUETOOTH_RSSI_NEAR_WIRE_TRACK_FIX,//753        uint8_t            // value: 0 - 255             default: 0          
            API_EEPROM_PARAM_ID_EDGE_DS_DEPARTURE_CURVE_RADIUS_RANDOM,      //754        uint8_t            // value: FALSE/TRUE          default: FALSE
            /// <summary>
            /// The frequency window defaults are 78 for MAX and 34 for MIN at 756. Their documented
            /// ranges overlap (30 - 100 and 20 - 90), so the values chosen keep MIN below MAX, not
            /// the ranges.
            /// </summary>
            API_EEPROM_PARAM_ID_WIRE_PHASE_FREQUENCY_IN_MAX,                //755        uint8_t            // value: 30 - 100            default: 78
            API_EEPROM_PARAM_ID_WIRE_PHASE_FREQUENCY_IN_MIN,                //756        uint8_t            // value: 20 - 90             default: 34
            API_EEPROM_PARAM_ID_WIRE_OUT_FILTER_COUNT_THRESHOLD,            //757        uint8_t            // value: 0 - 40              default: 30
            API_EEPROM_PARAM_ID_LIFT_DETECT_RANGE_MINIMUM,                  //758        uint8_t            // value: 0 - 128             default: 20
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_CURRENT_LEG_MIN_DISTANCE,    //759        uint8_t            // value: 0 - 255             default: 45         Quick-Measure
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_CURRENT_LEG_MIN_DISTANCE_TIME,//760        uint8_t            // value: 0 - 60              default: 30
            API_EEPROM_PARAM_ID_ENABLE_BATTERY_SHUTDOWN_PROTECT,            //761        uint8_t            // value: TRUE/FALSE          default: FALSE Free/True/False
            API_EEPROM_PARAM_ID_PROGRAM_COMBINED_EFFICIENCY_PERCENT,        //762        uint8_t            // value: 0 - 30              default: 0    Percentage 
            API_EEPROM_PARAM_ID_BATTERY_TYPE_DETECTED_LAST,                 //763        uint8_t            // value: _36V_25Ah = X, _18V_12.5Ah (0)       
            API_EEPROM_PARAM_ID_BATTERY_TYPES_PERMITTED_BY_MODEL,           //764        uint8_t            // value: Batteries_Permitted_1 = X, Batteries_Permitted_3 (0)      
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_LEG_WIRE_OUT_THRESHOLD_PERCENT,//765        uint8_t            // value: 0 - 80              default: 0            Quick-Measure
            API_EEPROM_PARAM_ID_GSM_GEOFENCE_ON_OFF,                        //766        uint8_t            // value: TRUE/FALSE          default: FALSE Free/True/False
            API_EEPROM_PARAM_ID_GSM_NETWORK_CONNECTION_DISABLE,             //767        uint8_t            // value: TRUE/FALSE          default: FALSE Free/True/False
            /// <summary>
            /// The explicit 770 skips 768 and 769, which follow GSM_NETWORK_CONNECTION_DISABLE at
            /// 767.
            /// </summary>
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ROBOT_IS_NEAR_WIRE_THRESHOLD = 770,//770        uint8_t            // value: 0 - 100             default: 0 = 0%      Percentage
            API_EEPROM_PARAM_ID_AUTOMATIC_OPERATION_MOW_TIME_REQUIRED_EEPROM,//771        uint8_t            // value: 0 - 200             default: 45         Quick-Measure
            API_EEPROM_PARAM_ID_EDGE_QUARTER_DISTANCE_MIN,                  //772        uint8_t            // value: 0 - 100             default: 0         Percentage 
            API_EEPROM_PARAM_ID_EDGE_QUARTER_THRESHOLD_FIX,                 //773        uint16_t           // value: 0 - 65,535          default: 0
            API_EEPROM_PARAM_ID_SCAN_IN_MOTION_TURN_CURVE_SPEED,            //774        uint16_t           // value: 20 - 100            default: 40            Quick-Measure
            API_EEPROM_PARAM_ID_MOW_PROBLEM_BLADES_OUT_OF_BALANCE_THRESHOLD,//775        uint16_t           // value: 0 - 65,535          default: 0
            API_EEPROM_PARAM_ENABLE_BUMPER_BY_LIFT_LOAD_DETECT_ALL_MOVEMENTS,//776        uint8_t            // value: FALSE/TRUE          default: TRUE
            /// <summary>
            /// This is a 32-bit bitmap, so up to 32 monitor types can be flagged. The default 0
            /// enables none.
            /// </summary>
            API_EEPROM_PARAM_ID_MONITOR_TYPE_ENABLE_BITMAP,                 //777        uint32_t           // value: -                   default: 0          
            API_EEPROM_PARAM_ID_SYSTEM_RESET_CAUSE_LAST,                    //778        resetCause_e       // value: -                   default: Power-On
            API_EEPROM_PARAM_ID_WATCHDOG_LAST_ISSUE_DELAY_MIN,              //779        uint8_t            // value: 0 - 255             default: 0
            API_EEPROM_PARAM_ID_SLOPE_DETECT_COUNT_THRESHOLD,               //780        uint16_t           // value: 0 - 65,535          default: 0
            /// <summary>
            /// These are 4-wire touch calibration limits within 0 - 1023. The defaults are X 60 to
            /// 990 (at 782 - 783) and Y 61 to 968 (at 784 - 785).
            /// </summary>
            API_EEPROM_PARAM_ID_UI_TS_4WIRE_MIN_PRESSURE,                   //781        uint8_t            // value: 0 - 127             default: 36
            API_EEPROM_PARAM_ID_UI_TS_4WIRE_CALIBRATION_X_MIN,              //782        int16_t            // value: 0 - 1023            default: 60
            API_EEPROM_PARAM_ID_UI_TS_4WIRE_CALIBRATION_X_MAX,              //783        int16_t            // value: 0 - 1023            default: 990
            API_EEPROM_PARAM_ID_UI_TS_4WIRE_CALIBRATION_Y_MIN,              //784        int16_t            // value: 0 - 1023            default: 61
            API_EEPROM_PARAM_ID_UI_TS_4WIRE_CALIBRATION_Y_MAX,              //785        int16_t            // value: 0 - 1023            default: 968  
            /// <summary>
            /// The comment gives the type oneTimeSetupStage_e with default OTSS_IDLE.
            /// ONE_TIME_SETUP_STAGE at 405 is a separate uint8_t with default 0.
            /// </summary>
            API_EEPROM_PARAM_ID_ONE_TIME_SETUP_EXIT_STAGE,                  //786        oneTimeSetupStage_e      default: OTSS_IDLE
            API_EEPROM_PARAM_ID_ON_OFF_15,                                  //787        uint8_t            // value: ON/OFF_OFF          default: ON/OFF_OFF       Free/On/Off 
            API_EEPROM_PARAM_ID_BATTERY_CONFIG_IT_GAUGING_CONFIGURATION_ENABLE, //788        uint8_t            // value: TRUE/FALSE          default: TRUE Free/True/False
            /// <summary>
            /// The front and side drive-current thresholds at 789 and 790 are one byte each, 0 -
            /// 255, and both default to 10.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_FRONT_DETECT_DRIVE_MOTOR_CURRENT,    //789        uint8_t            // value: 0 - 255             default: 10 = 10% To 100%
            API_EEPROM_PARAM_ID_BUMPER_SIDE_DETECT_DRIVE_MOTOR_CURRENT,     //790        uint8_t            // value: 0 - 255             default: 10 = 10% To 100%
            /// <summary>
            /// The range is 0 - 40 and the default is 18. The related angle limits use the same 0 -
            /// 40 range: SLOPE_DETECT_THRESHOLD at 489 (default 0) and
            /// DRIVE_TILT_COMPENSATION_TILT_ANGLE_MIN at 490 (default 15).
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_SLOPE_COMPENSATION_HORIZONTAL_ANGLE_THRESHOLD,//791        uint8_t            // value: 0 - 40              default: 18
            /// <summary>
            /// This is the highest ID, 792. A member appended after it gets 793 implicitly, and
            /// appending is the one edit that changes no existing value. The enum keeps the default
            /// int underlying type. IDs already run well past 255, so anything that carries an ID
            /// needs at least 16 bits.
            /// </summary>
            API_EEPROM_PARAM_ID_BUMPER_SLOPE_COMPENSATION_DRIVE_CURRENT,    //792        uint8_t            // value: 0 - 255             default: 20 = 20% To 100%
        }

        /// <summary>
        /// Names of the EEPROM parameters that the user settings are read from; RobotResponse finds
        /// a parameter by its EepromParameterId name.
        /// </summary>
        public static class EEpromCommandParams
        {
            public const string API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ACTIVE_WIRE_SIGNAL_TYPE_ID);
            public const string API_EEPROM_PARAM_ID_ANTI_THEFT_PASSWORD = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ANTI_THEFT_PASSWORD);
            public const string API_EEPROM_PARAM_ID_AREA_FORMAT = nameof(EepromParameterId.API_EEPROM_PARAM_ID_AREA_FORMAT);
            public const string API_EEPROM_PARAM_ID_AREA_ZONE_A = nameof(EepromParameterId.API_EEPROM_PARAM_ID_AREA_ZONE_A);
            public const string API_EEPROM_PARAM_ID_AREA_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_AREA_ZONE_MAIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MAX_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_EDGE_FOLLOW_WIRE_NEAR_WIRE_TRACK_NUMBER_MIN_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_ANTI_THEFT);
            public const string API_EEPROM_PARAM_ID_ENABLE_AUDIO = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_AUDIO);
            public const string API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_CHILD_LOCK);
            public const string API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_EDGE_FOLLOW_NEAR_WIRE_ZONE_MAIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_ENABLE_EDGE_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_EDGE_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PERIMETER_ISLAND_ZONE_MAIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_1);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ACTIVE_HOUR_2);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_A = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_A);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_B = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_B);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENABLE_PROGRAM_ZONE_MAIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_ENTRY_POINT_DISTANCE_METER_ZONE_MAIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_LANGUAGE = nameof(EepromParameterId.API_EEPROM_PARAM_ID_LANGUAGE);
            public const string API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_FROM = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_FROM);
            public const string API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_TO = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_1_TO);
            public const string API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_FROM = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_FROM);
            public const string API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_TO = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_ACTIVE_HOUR_2_TO);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_DAY = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INACTIVE_DAY);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_A = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_A);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_B = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_B);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_INTENSITY_ZONE_MAIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_PROGRAM_SCHEDULER_ON_OFF = nameof(EepromParameterId.API_EEPROM_PARAM_ID_PROGRAM_SCHEDULER_ON_OFF);
            public const string API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_A = nameof(EepromParameterId.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_A);
            public const string API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_B = nameof(EepromParameterId.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_B);
            public const string API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN = nameof(EepromParameterId.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN);
            public const string API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_1 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_1);
            public const string API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_2 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_2);
            public const string API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_3 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_3);
            public const string API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_4 = nameof(EepromParameterId.API_EEPROM_PARAM_ID_SCAN_IN_MOTION_ENABLE_ZONE_MAIN_SUBZONE_4);
            public const string API_EEPROM_PARAM_ID_TIME_FORMAT = nameof(EepromParameterId.API_EEPROM_PARAM_ID_TIME_FORMAT);
        }
    }
}
