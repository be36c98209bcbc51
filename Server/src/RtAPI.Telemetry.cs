/*
 * Decodes one real-time telemetry packet from the robot into the shared
 * RobotResponse.Telemetry.Values table, one slot per API_MSG_ID_TELEMETRY_INDEX_ENUM entry, and
 * then copies a few slots into GlobalVariables.Robot_info. Each field is guarded by the length
 * carried in the packet itself. A field at or past that length gets 0, so a shorter packet clears
 * older values instead of keeping them. Single bytes are stored as read, while wider fields go
 * through GlobalFunctions readers, and some are sign-converted or split into bits. The Robot_info
 * copies and the model lookup read the table just written, so they must stay after the decoding.
 */
using System.Linq;
using Infra;

namespace Server
{
    public partial class RtAPI : RobotAPI 
    {

        // **********************************************************************************
        // Analyzer
        // **********************************************************************************
        public override void AnalyzeIncomingTelemetryMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // The message_size argument is replaced by packet byte 1 minus one, and every guard
            // below compares against this value, not the caller's. A field at offset k is read
            // only when message_size > k. For example, byte 1 = 20 gives message_size 19, so
            // fields at offsets 0 to 18 are decoded and any field starting at 19 or beyond is set
            // to 0.
            message_size = incoming_packet[1] - 1;

            // Unlike most fields, the init flags, status flags and event timestamp use literal
            // offsets (6 here, and 10, 4 and 5 on later lines) instead of named constants. The
            // wide reader's result needs the explicit (int) cast to be stored in Value, and the
            // same cast appears on every Convert_byte_array_to_ulong_value read below.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_CSP_INIT_FLAGS].Value = ((message_size > 6) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 6) : 0);
            // Extended init flags are a single raw byte at offset 10, present only when
            // message_size is at least 11.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_EXT_INIT_FLAGS].Value = ((message_size > 10) ? incoming_packet[10] : 0);
            // From here on offsets are API_MSG_TYPE_RT_TELEMETRY_* constants, and each constant
            // serves as both the guard bound and the read position. Changing one constant
            // therefore moves both together.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_CONFIG_FLAGS].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_CONFIGURATION) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_CONFIGURATION] : 0);
            // Two-byte fields are read with Convert_byte_array_to_ushort_value starting at the
            // constant's offset, and the result is stored without any sign conversion.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SOFT_VERSION_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_HW_VERSION_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_HARDWARE_VERSION_ID) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_HARDWARE_VERSION_ID] : 0);
            // PWM and speed values for each side are single unsigned bytes, so they range from 0
            // to 255.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_PWM_LEFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_PWM) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_PWM] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_PWM_RIGHT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_PWM) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_PWM] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_CURRENT_LEFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_CURRENT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_CURRENT_RIGHT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_CURRENT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_SPEED_LEFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_SPEED) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_SPEED] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_SPEED_RIGHT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_SPEED) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_SPEED] : 0);
            // Both brake entries come from the same overcurrent byte. Left keeps bit 0, giving 0
            // or 1, while right keeps bit 1 without shifting, giving 0 or 2. For a byte of 0x03
            // the stored values are 1 and 2, so readers of the right entry must test for non-zero
            // rather than for 1.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_BRAKE_INFO_LEFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RT_TELEMETRY_DRIVE_OVERCURRENT] & 1) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_BRAKE_INFO_RIGHT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RT_TELEMETRY_DRIVE_OVERCURRENT] & 2) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_MOW_PWM].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_MOW_PWM) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_MOW_PWM] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_MOW_CURRENT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_MOW_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_MOW_CURRENT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_MOW_OVERLOAD_CURRENT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_MOW_OVERCURRENT) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_MOW_OVERCURRENT] : 0);
            // Accelerometer axes are 16-bit reads passed through Convert_ushort_to_short, the same
            // treatment given below to the wire gains and the tilt angles. Currents, voltages and
            // counters keep the plain unsigned value.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ACCELEROMETER_X].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_X) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_X)) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ACCELEROMETER_Y].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y)) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ACCELEROMETER_Z].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Z) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Z)) : 0);

            // Wire state, both amplitudes and signal detect are single raw bytes, while the gains
            // that follow are 16-bit and pass through Convert_ushort_to_short.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_STATE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_STATE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_WIRE_STATE] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_LEFT_AMPLITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AMPLITUDE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AMPLITUDE] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_RIGHT_AMPLITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AMPLITUDE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AMPLITUDE] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_GAIN_LEFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_LEFT) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_LEFT)) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_GAIN_RIGHT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_RIGHT) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_RIGHT)) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_SIGNAL_DETECT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_SIGNAL_DETECT) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_WIRE_SIGNAL_DETECT] : 0);
            // Each in/out count is a 16-bit unsigned value read at its own side's offset.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_LEFT_IN_COUNT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_RIGHT_IN_COUNT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT) : 0);
            // The heading direction is stored as an unsigned 16-bit value, with no conversion to a
            // signed type.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION) : 0);

            // The value at the accumulated-distance offset is stored under the wheel-circle index.
            // The left and right tick counts use the same wide reader and (int) cast.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_ODOMETER_WHEEL_CIRCLE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_ODOMETER_LEFT_COUNT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DRIVE_ODOMETER_RIGHT_COUNT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS) : 0);
            // The battery voltage written here is copied into Robot_info.Battery_voltage at the
            // end of the method. A packet too short to reach this offset therefore sets that copy
            // to 0 as well.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BATTERY_VOLT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_BATTERY_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_BATTERY_VOLT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BATTERY_CURRENT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_BATTERY_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_BATTERY_CURRENT) : 0);
            // Battery state, charge PWM and charge stage are single bytes, while charge voltage
            // and current are 16-bit reads like the battery readings.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BATTERY_STATE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_BATTERY_STATE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_BATTERY_STATE] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_CHARGE_VOLT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_CHARGE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_CHARGE_VOLT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_CHARGE_CURRENT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_CHARGE_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_CHARGE_CURRENT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_CHARGE_PWM].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_CHARGE_PWM) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_CHARGE_PWM] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_CHARGE_STAGE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_CHARGE_STAGE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_CHARGE_STAGE] : 0);
            // Tilt state is a raw byte, while both tilt angles are 16-bit values passed through
            // Convert_ushort_to_short.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_TILT_STATE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_TILT_STATE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_TILT_STATE] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_TILT_ANGLE_VERTICAL].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_VERTICAL) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_VERTICAL)) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_TILT_ANGLE_HORIZONTAL].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_HORIZONTAL) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_HORIZONTAL)) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SLOPE_STATE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SLOPE_STATE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_SLOPE_STATE] : 0);
            // The byte at the system-switch-state offset is stored under the docking-state index.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_DOCKING_STATE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SYSTEM_SWITCH_STATE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_SYSTEM_SWITCH_STATE] : 0);
            // Mainboard temperature is one byte passed through Convert_ubyte_to_sbyte. It is the
            // only single-byte field here that gets a conversion to a signed type.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_MAINBOARD_TEMPERATURE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_MAINBOARD_TEMPERATURE) ? GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RT_TELEMETRY_MAINBOARD_TEMPERATURE]) : 0);
            // The bumper byte is stored whole, and no bits are split out of it here.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BUMBER_SENSOR].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_BUMPER_STATE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_BUMPER_STATE] : 0);
            // Both motor directions come from one byte: left keeps bit 0, and right shifts bit 1
            // down first, so each entry is 0 or 1. A byte of 0x02 gives left 0 and right 1. This
            // differs from the brake pair above, where the right bit stays in place.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_MOTOR_DIR_LEFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_MOTORS_DIRECTION) ? (incoming_packet[API_MSG_TYPE_RT_TELEMETRY_MOTORS_DIRECTION] & 1) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_MOTOR_DIR_RIGHT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_MOTORS_DIRECTION) ? ((incoming_packet[API_MSG_TYPE_RT_TELEMETRY_MOTORS_DIRECTION] >> 1) & 1) : 0);
            // System time is a single byte read at its offset.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SYSTEM_TIME].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SYSTEM_TIME) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_SYSTEM_TIME] : 0);
            // The AGC voltage bytes for each side are stored under the wire-level indices.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_LEFT_LEVEL].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_RIGHT_LEVEL].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE] : 0);
            // This test ID is copied into Robot_info below, alongside the release ID decoded
            // earlier.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SOFTWARE_VERSIONE_TEST_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_TEST_ID) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_TEST_ID] : 0);
            // Status flags sit at fixed offset 4 and are read only when message_size is at least
            // 5.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_STATUS_FLAGS].Value = ((message_size > 4) ? incoming_packet[4] : 0);
            // The event timestamp starts at fixed offset 5, passes through Convert_ulong_to_slong
            // and is then cast to int. Its guard only requires message_size above 5.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_EVENT_TIME_STAMP].Value = ((message_size > 5) ? (int)GlobalFunctions.Convert_ulong_to_slong(GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 5)) : 0);

            // Coprocessor version and coprocessor test ID are single raw bytes.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_COPROCESSOR_VERSION_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION) ? (incoming_packet[API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION]) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_COPROCESSOR_SOFTWARE_VERSIONE_TEST_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID] : 0);
            // Robot clock time and date each use the wide reader with an (int) cast and default to
            // 0 when the packet is too short.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ROBOT_CURRENT_TIME].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_RTC_TIME) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_RTC_TIME) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ROBOT_CURRENT_DATE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_DATE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_DATE) : 0);
            // The model ID byte decoded here drives the model lookup at the end of the method.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ROBOT_MODEL_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_ROBOT_MODEL_ID) ? (incoming_packet[API_MSG_TYPE_RT_TELEMETRY_ROBOT_MODEL_ID]) : 0);
            // The Bluetooth software version is one raw byte.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BLE_SOFT_VERSION_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION] : 0);

            
            // Linear amplitudes use the wide reader with an (int) cast. The frequency magnitudes,
            // double-frequency magnitudes and phase shifts that follow are plain unsigned 16-bit
            // reads.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_LEFT_LINEAR_AMPLITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_RIGHT_LINEAR_AMPLITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_LEFT_FREQUENCY_MAGNITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_RIGHT_FREQUENCY_MAGNITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_LEFT_PHASE_SHIFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_PHASE_SHIFT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_PHASE_SHIFT) : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_WIRE_RIGHT_PHASE_SHIFT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT) : 0);
            // Front-wheel ticks are read at API_MSG_TYPE_RK_TELEMETRY_FRONT_WHEEL_ODOMETER_TICKS,
            // the only offset constant in this method with that prefix, using the wide reader and
            // an (int) cast.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ODOMETER_FRONT_TICKS].Value = ((message_size > API_MSG_TYPE_RK_TELEMETRY_FRONT_WHEEL_ODOMETER_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RK_TELEMETRY_FRONT_WHEEL_ODOMETER_TICKS) : 0);
            // Skill end status is an unsigned 16-bit value.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SKILL_END_STATUS].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SKILL_END_STATUS) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RT_TELEMETRY_SKILL_END_STATUS) : 0);
            // Battery percent, system mode, GSM RSSI and brand ID are single raw bytes.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BATT_PERCENT].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_BATTERY_PERCENT) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_BATTERY_PERCENT] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SYSTEM_MODE].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_SYSTEM_MODE) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_SYSTEM_MODE] : 0);
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_GSM_RSSI].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_GSM_RSSI) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_GSM_RSSI] : 0);
            // The brand ID is kept only in the telemetry table. Robot_info.BrandID, used in the
            // model lookup below, is not assigned by this method.
            RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BRAND_ID].Value = ((message_size > API_MSG_TYPE_RT_TELEMETRY_BRAND_ID) ? incoming_packet[API_MSG_TYPE_RT_TELEMETRY_BRAND_ID] : 0);

            // These copies run after the table is filled, so each mirrors the current packet,
            // including the 0 written for any field the packet was too short to carry.
            GlobalVariables.Robot_info.Battery_voltage = RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_BATTERY_VOLT].Value;
            GlobalVariables.Robot_info.Software_release_id = RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SOFT_VERSION_ID].Value;
            GlobalVariables.Robot_info.Software_test_id = RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_SOFTWARE_VERSIONE_TEST_ID].Value;

            // ModelID must be set before the lookup because the predicate below reads it from
            // Robot_info.
            GlobalVariables.Robot_info.ModelID = RobotResponse.Telemetry.Values[(int)API_MSG_ID_TELEMETRY_INDEX_ENUM.ACK_ROBOT_MODEL_ID].Value;

            // When DataStore.RobotModels is null the lookup is skipped, and RobotModelObj and
            // RobotModel keep whatever they held before.
            if (DataStore.RobotModels != null)
            {
                // FirstOrDefault returns the first entry, in list order, whose RobotType is RT and
                // whose ModelID and Brand match Robot_info. With no match it returns null, and
                // RobotModelObj is overwritten with null.
                GlobalVariables.Robot_info.RobotModelObj = DataStore.RobotModels.FirstOrDefault(x => x.RobotType == RobotType.RT && x.ModelID == GlobalVariables.Robot_info.ModelID && x.Brand == GlobalVariables.Robot_info.BrandID);
                // The name is copied only on a match, so after a failed lookup RobotModelObj is
                // null while RobotModel still holds the previous name.
                if (GlobalVariables.Robot_info.RobotModelObj != null)
                {
                    GlobalVariables.Robot_info.RobotModel = GlobalVariables.Robot_info.RobotModelObj.Name;
                }
            }
        }
    }
}
