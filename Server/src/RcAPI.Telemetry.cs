/*
 * Decodes one incoming telemetry packet into the 92 slots RobotResponse.Telemetry.Values[0]
 * through [91], then copies four of those slots into the shared GlobalVariables.Robot_info. Byte 1
 * of the packet sets a bound, and each slot is read from a fixed offset given by a constant. A
 * slot is filled only when its offset lies below that bound; otherwise it is written as 0. Fields
 * are read as single bytes, 16-bit values through Convert_byte_array_to_ushort_value, wider values
 * through Convert_byte_array_to_ulong_value cast to int, signed variants through the
 * Convert_*_to_s* helpers, or bit fields picked out with shifts and masks. Every slot is assigned
 * on every call, so a slot never keeps a value from an earlier packet.
 */
namespace Server
{
    public partial class RcAPI : RobotAPI
    {
        /// <summary>
        /// Only incoming_packet is read here, and it must hold at least two bytes for the bound to
        /// be computed. RobotResponse.Telemetry.Values must already hold at least 92 entries,
        /// because slots 0 through 91 are indexed directly. A field is read from the packet only
        /// when the bound from byte 1 exceeds that field's offset.
        /// </summary>
        public override void AnalyzeIncomingTelemetryMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // value_index is byte 1 minus one, and a field at offset k is read only when
            // value_index > k, that is when byte 1 is at least k + 2. For example, byte 1 = 12
            // gives value_index 11, so offsets 4 through 10 are decoded and every field at offset
            // 11 or beyond becomes 0. If byte 1 is 0, value_index is -1 and every slot is 0.
            int value_index = incoming_packet[1] - 1;
            // The first fields sit at literal offsets 4, 5, 6 and 10. Bytes 0 to 3 of the packet
            // are not decoded into any slot.
            RobotResponse.Telemetry.Values[0].Value = value_index <= 4 ? 0 : incoming_packet[4]; // Error
            RobotResponse.Telemetry.Values[1].Value = value_index <= 5 ? 0 : incoming_packet[5]; // Indications
            // The timestamp starts at offset 6 and the next field starts at offset 10, so this
            // wide read spans offsets 6 to 9. The cast to int is unchecked by default, so a result
            // above int.MaxValue wraps around rather than throwing.
            RobotResponse.Telemetry.Values[2].Value = value_index <= 6 ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 6); // Timestamp 
            // The guard compares only the starting offset of a field. For a multi-byte field,
            // value_index has to exceed just that first byte's offset, not the offset of its last
            // byte.
            RobotResponse.Telemetry.Values[3].Value = value_index <= 10 ? 0 : incoming_packet[10]; // ModelID
            // From here on, offsets come from the API_MSG_TYPE_RC_TELEMETRY_* constants. Each line
            // uses the same constant for both the guard and the read, so moving a field means
            // changing only that one constant.
            RobotResponse.Telemetry.Values[4].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION]; // Software version
            // A 16-bit field is read through Convert_byte_array_to_ushort_value at its constant
            // offset. It is stored as a value from 0 to 65535, with no sign conversion applied.
            RobotResponse.Telemetry.Values[5].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID); // Software release ID
            RobotResponse.Telemetry.Values[6].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID]; // Hardware Version
            RobotResponse.Telemetry.Values[7].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM]; // Left Motor PWM 
            RobotResponse.Telemetry.Values[8].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM]; // Right Motor PWM 
            RobotResponse.Telemetry.Values[9].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT); //  Left Motor Current
            RobotResponse.Telemetry.Values[10].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_CURRENT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_CURRENT); // Right Motor Current
            RobotResponse.Telemetry.Values[11].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_SPEED ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_SPEED]; // Left Motor Speed 
            RobotResponse.Telemetry.Values[12].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_SPEED ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_SPEED]; // Right Motor Speed 
            // Masking with 0x01 keeps only bit 0 of the overcurrent byte, so this slot is either 0
            // or 1.
            RobotResponse.Telemetry.Values[13].Value = (value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT) ? 0 : (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT] & 0x01); // Left Drive motor overcurrent flag
            // Masking with 0x02 keeps bit 1 but does not shift it down, so this slot is either 0
            // or 2. For example, byte 0x03 gives slot 13 = 1 and slot 14 = 2. Slots 13 and 14
            // decode the same byte and share one guard, so both are 0 when that byte lies beyond
            // the bound.
            RobotResponse.Telemetry.Values[14].Value = (value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT) ? 0 : (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT] & 0x02); // Right Drive motor overcurrent flag
            RobotResponse.Telemetry.Values[15].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOW_PWM ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_MOW_PWM]; // Mow dirve PWM 
            RobotResponse.Telemetry.Values[16].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOW_SPEED ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_MOW_SPEED); // Mow drive speed 
            RobotResponse.Telemetry.Values[17].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOW_CURRENT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_MOW_CURRENT); // Mow drive current 
            // The temperature byte goes through Convert_ubyte_to_sbyte rather than being stored as
            // a raw value from 0 to 255. The slot therefore holds whatever that helper returns for
            // the byte.
            RobotResponse.Telemetry.Values[18].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOW_TEMPERATURE ? 0 : GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RC_TELEMETRY_MOW_TEMPERATURE]); // Mow driver temperature
            // Unlike the drive overcurrent byte above, the mow overcurrent byte is stored whole,
            // without masking.
            RobotResponse.Telemetry.Values[19].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOW_OVERCURRENT ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_MOW_OVERCURRENT]; // Mow motor overcurrent flag
            // Each axis is read as 16 bits and then passed through Convert_ushort_to_short. So
            // these slots hold that helper's result, not the value from 0 to 65535 that the plain
            // ushort slots keep.
            RobotResponse.Telemetry.Values[20].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_X ? 0 : GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_X)); // Accelerometer, g force on X axis
            RobotResponse.Telemetry.Values[21].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Y ? 0 : GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Y)); // Accelerometer, g force on Y axis
            RobotResponse.Telemetry.Values[22].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Z ? 0 : GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Z)); // Accelerometer, g force on Z axis
            RobotResponse.Telemetry.Values[23].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_STATE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_STATE]; // Wire state
            RobotResponse.Telemetry.Values[24].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_AMPLITUDE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_AMPLITUDE]; // Wire left amplitude
            RobotResponse.Telemetry.Values[25].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_AMPLITUDE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_AMPLITUDE]; // Wire right amplitude
            // The gain byte packs two 3-bit fields, and this slot keeps bits 0 to 2. For example,
            // byte 0x2B (binary 101011) gives a filter gain of 3.
            RobotResponse.Telemetry.Values[26].Value = (value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_GAIN) ? 0 : (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_GAIN] & 0x07); // Wire filter gain
            // Shifting right by 3 and masking with 0x07 keeps bits 3 to 5. For the same 0x2B byte
            // this gives 5, and bits 6 and 7 are dropped. Slots 26 and 27 share one guard, so both
            // are 0 together when the gain offset lies beyond the bound.
            RobotResponse.Telemetry.Values[27].Value = (value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_GAIN) ? 0 : ((incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_GAIN] >> 3) & 0x07); // Wire UART RX gain
            RobotResponse.Telemetry.Values[28].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_SIGNAL_DETECT ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_SIGNAL_DETECT]; // Wire signal detection
            RobotResponse.Telemetry.Values[29].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT); // Wire in/out left counter
            RobotResponse.Telemetry.Values[30].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT); // Wire in/out right counter
            RobotResponse.Telemetry.Values[31].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION); // Odometer, robot heading direction
            // The odometer and tick counters are read with the wide helper and cast to int. The
            // unchecked cast means a reading above int.MaxValue shows up here as a negative
            // number.
            RobotResponse.Telemetry.Values[32].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE); // Accumulated distance
            RobotResponse.Telemetry.Values[33].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_LEFT_TICKS ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_LEFT_TICKS); // Odometer, left ticks
            RobotResponse.Telemetry.Values[34].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_RIGHT_TICKS ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_RIGHT_TICKS); // Odometer, right ticks
            RobotResponse.Telemetry.Values[35].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_HUMIDITY_READING ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_HUMIDITY_READING]; // Humidity reading
            RobotResponse.Telemetry.Values[36].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_FRONT_WHEEL_ODO_TICKS ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_FRONT_WHEEL_ODO_TICKS); // Front wheel ticks
            // Slot 37 keeps a single byte from the BATTERY_CAPACITY_MAX offset. Slot 48 below
            // reads 16 bits from the separate BATTERY_CAPACITY offset.
            RobotResponse.Telemetry.Values[37].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY_MAX ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY_MAX]; // Capacity in percentage
            // Slot 38 is copied into Robot_info.Battery_voltage at the end of the method, so
            // changing its index or width also changes that shared value.
            RobotResponse.Telemetry.Values[38].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_VOLT); // Battery voltage
            // Slots 39 to 46 decode eight cell readings, each read as 16 bits from its own
            // constant offset. Cells beyond the bound come out as 0, just like cells that report
            // zero.
            RobotResponse.Telemetry.Values[39].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_1_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_1_VOLT); // Cell 1 volt
            RobotResponse.Telemetry.Values[40].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT); // Cell 2 volt
            RobotResponse.Telemetry.Values[41].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_3_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_3_VOLT); // Cell 3 volt
            RobotResponse.Telemetry.Values[42].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_4_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_4_VOLT); // Cell 4 volt
            RobotResponse.Telemetry.Values[43].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_5_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_5_VOLT); // Cell 5 volt
            RobotResponse.Telemetry.Values[44].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_6_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_6_VOLT); // Cell 6 volt
            RobotResponse.Telemetry.Values[45].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT); // Cell 7 volt
            RobotResponse.Telemetry.Values[46].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_VOLT); // Cell 8 volt
            // The battery temperature uses the same Convert_ubyte_to_sbyte conversion as the mow
            // driver and mainboard temperatures.
            RobotResponse.Telemetry.Values[47].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_TEMPERATURE ? 0 : GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_TEMPERATURE]); // Battery Temperature
            RobotResponse.Telemetry.Values[48].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY); // Capactiy in mAh
            // The battery current is read wide, passed through Convert_ulong_to_slong, and then
            // cast to int. It is the only slot in this method that goes through that helper.
            RobotResponse.Telemetry.Values[49].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CURRENT ? 0 : (int)GlobalFunctions.Convert_ulong_to_slong(GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CURRENT)); // Total battery current
            RobotResponse.Telemetry.Values[50].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_STATE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_STATE]; // Battery state
            RobotResponse.Telemetry.Values[51].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_CHARGE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_CHARGE_VOLT); // Charge voltage
            RobotResponse.Telemetry.Values[52].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_CHARGE_CURRENT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_CHARGE_CURRENT); // Charge current
            RobotResponse.Telemetry.Values[53].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_CHARGE_PWM ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_CHARGE_PWM]; // Charge PWM duty
            RobotResponse.Telemetry.Values[54].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_CHARGE_STAGE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_CHARGE_STAGE]; // Charge stage
            RobotResponse.Telemetry.Values[55].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_CHARGE_SOURCE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_CHARGE_SOURCE]; // Charge source
            RobotResponse.Telemetry.Values[56].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_TILT_STATE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_TILT_STATE]; // Tilt state
            // The two tilt angles follow the same steps as the accelerometer axes: a 16-bit read,
            // then Convert_ushort_to_short.
            RobotResponse.Telemetry.Values[57].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_VERTICAL ? 0 : GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_VERTICAL)); // Tilt vertical angle
            RobotResponse.Telemetry.Values[58].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_HORIZONTAL ? 0 : GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_HORIZONTAL)); // Tilt horizontal angle
            RobotResponse.Telemetry.Values[59].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_SLOPE_STATE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SLOPE_STATE]; // Slope state
            RobotResponse.Telemetry.Values[60].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_SYSTEM_SWITCH_STATE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SYSTEM_SWITCH_STATE]; // Switch state
            RobotResponse.Telemetry.Values[61].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MAINBOARD_TEMPERATURE ? 0 : GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RC_TELEMETRY_MAINBOARD_TEMPERATURE]); // Mainboard temperature
            RobotResponse.Telemetry.Values[62].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BUMPER_STATE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BUMPER_STATE]; // Bumper state
            // The direction byte holds three flags, with bit 0 for left, bit 1 for right and bit 2
            // for mow. For example, byte 0x05 gives left = 1, right = 0 and mow = 1.
            RobotResponse.Telemetry.Values[63].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOTORS_DIRECTION ? 0 : (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_MOTORS_DIRECTION] & 0x01); // Left moter direction
            // Each flag is shifted down to bit 0 before masking with 0x01, so every one of these
            // slots is 0 or 1.
            RobotResponse.Telemetry.Values[64].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOTORS_DIRECTION ? 0 : ((incoming_packet[API_MSG_TYPE_RC_TELEMETRY_MOTORS_DIRECTION] >> 1) & 0x01); // Right motor direction
            RobotResponse.Telemetry.Values[65].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOTORS_DIRECTION ? 0 : ((incoming_packet[API_MSG_TYPE_RC_TELEMETRY_MOTORS_DIRECTION] >> 2) & 0x01); // Mow direction
            RobotResponse.Telemetry.Values[66].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_SYSTEM_SWITCH_VOLTAGE ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_SYSTEM_SWITCH_VOLTAGE); // Switch voltage
            // The time slot stores only the single byte at its offset.
            RobotResponse.Telemetry.Values[67].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_SYSTEM_TIME ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SYSTEM_TIME]; // Time
            RobotResponse.Telemetry.Values[68].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_RELATIVE_AMPLITUDE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_RELATIVE_AMPLITUDE]; // Wire left relative amplitude
            RobotResponse.Telemetry.Values[69].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_RELATIVE_AMPLITUDE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_RELATIVE_AMPLITUDE]; // Wire right relative amplitude
            RobotResponse.Telemetry.Values[70].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_MOW_ODOMETER_TICKS ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_MOW_ODOMETER_TICKS); // Mow odometer ticks
            RobotResponse.Telemetry.Values[71].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CURRENT_CHARGE ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CURRENT_CHARGE); // Total current while charging
            // The cell balance byte is stored as a raw byte value from 0 to 255.
            RobotResponse.Telemetry.Values[72].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_CHARGE_BATTERY_CELL_VOLT_BALANCE ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_CHARGE_BATTERY_CELL_VOLT_BALANCE]; // Charge battery cell volt balance error percentage
            // Slot 73 is copied into Robot_info.Software_test_id at the end of the method.
            RobotResponse.Telemetry.Values[73].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_TEST_ID ? 0 : incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_TEST_ID]; // Software version test ID
            // The two linear amplitudes use the wide helper with an int cast, while the plain
            // amplitudes in slots 24 and 25 are single bytes.
            RobotResponse.Telemetry.Values[74].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE); // Wire left linear
            RobotResponse.Telemetry.Values[75].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE ? 0 : (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE); // Wire right linear
            // The four frequency magnitudes are 16-bit readings, stored without sign conversion.
            RobotResponse.Telemetry.Values[76].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE); // Wire left frequency
            RobotResponse.Telemetry.Values[77].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE); // Wire right frequency
            RobotResponse.Telemetry.Values[78].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE); // Wire left double frequencies
            RobotResponse.Telemetry.Values[79].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE); // Wire right double frequencies
            // The two phase shift values go through Convert_ushort_to_short, so they are stored as
            // that helper's result rather than the raw value from 0 to 65535.
            RobotResponse.Telemetry.Values[80].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_PHASE_SHIFT ? 0 : GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_PHASE_SHIFT)); // Wire left phase shift
            RobotResponse.Telemetry.Values[81].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT ? 0 : GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT)); // Wire right phase shift
            // The two sensor gains are full 16-bit values. They are separate from the 3-bit gains
            // that slots 26 and 27 unpack from one byte.
            RobotResponse.Telemetry.Values[82].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_SENSOR_GAIN ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_SENSOR_GAIN); // Wire left sensor gain
            RobotResponse.Telemetry.Values[83].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_SENSOR_GAIN ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_SENSOR_GAIN); // Wire right sensor gain
            // Slots 84 to 91 decode eight more cell readings, each 16 bits wide, from the
            // *_ABSOLUTE_VOLT offsets. These are separate from the offsets used for slots 39 to
            // 46.
            RobotResponse.Telemetry.Values[84].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_1_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_1_ABSOLUTE_VOLT); // Cell 1 absolute volt
            RobotResponse.Telemetry.Values[85].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_ABSOLUTE_VOLT); // Cell 2 absolute volt
            RobotResponse.Telemetry.Values[86].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_3_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_3_ABSOLUTE_VOLT); // Cell 3 absolute volt
            RobotResponse.Telemetry.Values[87].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_4_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_4_ABSOLUTE_VOLT); // Cell 4 absolute volt
            RobotResponse.Telemetry.Values[88].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_5_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_5_ABSOLUTE_VOLT); // Cell 5 absolute volt
            RobotResponse.Telemetry.Values[89].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_6_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_6_ABSOLUTE_VOLT); // Cell 6 absolute volt
            RobotResponse.Telemetry.Values[90].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_ABSOLUTE_VOLT); // Cell 7 absolute volt
            // Slot 91 is the last slot this method fills, so Values needs at least 92 entries.
            RobotResponse.Telemetry.Values[91].Value = value_index <= API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_ABSOLUTE_VOLT ? 0 : GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_ABSOLUTE_VOLT); // Cell 8 absolute volt

            // These copies run only after every slot has been written, so Robot_info receives this
            // packet's values. A field beyond the bound is copied as 0, which overwrites whatever
            // Robot_info held before.
            GlobalVariables.Robot_info.Battery_voltage = RobotResponse.Telemetry.Values[38].Value;
            GlobalVariables.Robot_info.Software_test_id = RobotResponse.Telemetry.Values[73].Value; // Software version test ID
            // Slot 5, read as 16 bits from the SOFTWARE_VERSION_RELEASE_ID offset, is what feeds
            // Software_release_id.
            GlobalVariables.Robot_info.Software_release_id = RobotResponse.Telemetry.Values[5].Value; // Software release ID
            // ModelID is taken from slot 4, the single byte read at the SOFTWARE_VERSION offset.
            // The slot that stores the byte at offset 10 is slot 3.
            GlobalVariables.Robot_info.ModelID = RobotResponse.Telemetry.Values[4].Value; // ModelID
        }
    }
}
