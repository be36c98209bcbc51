//--------------------------------------------------------------------------
// SOURCE FILE:    RsAPI.cs - Implementation for RS robot - communication with the robot
// 
// PROGRAM:        Server.exe
//
// FUNCTIONS:
//				   public override void AnalyzeIncomingTelemetryMessage(...
//
// DATE:		   April 03, 2019
//
// CHANGES:		   August 24, 2021
//
// NOTES:
// The file contains function that communicate with the release, test and develop modules of RS robots and add some function to it
//----------------------------------------------------------------------------
using System;
using Infra.General_Classes;

namespace Server
{
	public partial class RsAPI : RobotAPI
	{

		/// <summary>
		/// Fills RobotResponse.Telemetry.Values from one telemetry packet. Each slot index is a
		/// fixed position that readers of Values depend on; slots 7, 8, 48 and 86 are read again at
		/// the end of this method. Renumbering a slot means updating every reader, including those
		/// four lines. Only incoming_packet is read here.
		/// </summary>
		public override void AnalyzeIncomingTelemetryMessage (byte[] incoming_packet, int message_size , int packet_type , int message_id , int indication_byte_1, int indication_byte_2)
		{
			// Byte 1 holds the length, and one is taken off to get data_size. Every field below is
			// read only when data_size is greater than its start offset; otherwise the slot is set
			// to 0. For example, if byte 1 is 12 then data_size is 11: offsets 4 to 10 are read,
			// and every field starting at offset 11 or later reads as 0. A packet with nothing
			// past its header leaves every slot at zero rather than keeping the previous packet's
			// values.
			int data_size = incoming_packet[1] - 1;

			// The first five fields use literal offsets 4 to 8, one byte each, with no conversion.
			// The bytes before offset 4 are not read as telemetry values here.
			RobotResponse.Telemetry.Values[0].Value=(data_size > 4) ? incoming_packet[4] : 0; // Power switch
			RobotResponse.Telemetry.Values[1].Value=(data_size > 5) ? incoming_packet[5] : 0; // Activity states code - for existing sensors
			RobotResponse.Telemetry.Values[2].Value=(data_size > 6) ? incoming_packet[6] : 0; // Warnings code : 1 = Wire is outside, 2 = Bump object collision, 3 = Two hands are not touching the handles
			RobotResponse.Telemetry.Values[3].Value=(data_size > 7) ? incoming_packet[7] : 0; // Warnings code : 1 = Lifting object detected , 
			RobotResponse.Telemetry.Values[4].Value=(data_size > 8) ? incoming_packet[8] : 0; // Warnings code : 1 = Lost pitch tilt error , 2 = Lost roll tilt error
			// Read from offset 9 through Convert_byte_array_to_ulong_value and narrowed with an
			// (int) cast. The guard looks only at the start offset, the same as every other
			// multi-byte field below.
			RobotResponse.Telemetry.Values[5].Value= (data_size > 9) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , 9) : 0; // Time in milliseconds of robot clock
			// From here on, offsets come from the API_MSG_TYPE_RS_TELEMETRY_* constants rather
			// than literals. A field's slot index and its offset are independent, so changing one
			// constant moves where that field is read without changing where it is stored.
			RobotResponse.Telemetry.Values[6].Value= (data_size > API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS] : 0; // Robot buttons state
			RobotResponse.Telemetry.Values[7].Value= (data_size > API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION] : 0; // ModelID (type of robot)
			// The release id is read as an unsigned 16-bit value. It is copied into Robot_info at
			// the end of this method.
			RobotResponse.Telemetry.Values[8].Value= (data_size > API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID) : 0; // Release identifier
			RobotResponse.Telemetry.Values[9].Value= (data_size > API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID] : 0; // Hardware identifier

			RobotResponse.Telemetry.Values[10].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM] : 0; // Drive left motor PWM
			RobotResponse.Telemetry.Values[11].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_PWM) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_PWM] : 0; // Drive right motor PWM
			RobotResponse.Telemetry.Values[12].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT) : 0; // Drive left motor current
			RobotResponse.Telemetry.Values[13].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_CURRENT) : 0; // Drive right motor current
			RobotResponse.Telemetry.Values[14].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_SPEED) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_SPEED] : 0; // Drive left motor speed
			RobotResponse.Telemetry.Values[15].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_SPEED) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_SPEED] : 0; // Drive right motor speed
			// Bit 0 of the drive overcurrent byte, so this slot holds 0 or 1.
			RobotResponse.Telemetry.Values[16].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_OVERCURRENT] & 0x01) : 0; // Drive left motor overcurrent
			// Same byte as the left drive flag, but masked with 0x02 and not shifted. This slot
			// therefore holds 0 or 2, not 0 or 1. A byte of 0x03 gives 1 in slot 16 and 2 in slot
			// 17.
			RobotResponse.Telemetry.Values[17].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_OVERCURRENT] & 0x02) : 0; // Drive right motor overcurrent
			RobotResponse.Telemetry.Values[18].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_PWM) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_PWM] : 0; // Mow left motor PWM
			RobotResponse.Telemetry.Values[19].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_PWM) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_PWM] : 0; // Mow right motor PWM
			RobotResponse.Telemetry.Values[20].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_SPEED) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_SPEED) : 0; // Mow left motor speed
			RobotResponse.Telemetry.Values[21].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_SPEED) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_SPEED) : 0; // Mow right motor speed
			RobotResponse.Telemetry.Values[22].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_CURRENT) : 0; // Mow left motor current
			RobotResponse.Telemetry.Values[23].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_CURRENT) : 0; // Mow right motor current
			// Temperatures go through Convert_ubyte_to_sbyte, so this field is stored from a
			// signed conversion rather than as the raw byte.
			RobotResponse.Telemetry.Values[24].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_TEMPERATURE) ? GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_TEMPERATURE]) : 0; // Mow left motor temperature
			RobotResponse.Telemetry.Values[25].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_TEMPERATURE) ? GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_TEMPERATURE]) : 0; // Mow right motor temperature
			// Bit 0 of the mow overcurrent byte: 0 or 1.
			RobotResponse.Telemetry.Values[26].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOW_OVERCURRENT] & 0x01) : 0; // Mow left motor overcurrent
			// Masked with 0x02 and not shifted, like the drive flag, so this slot holds 0 or 2.
			RobotResponse.Telemetry.Values[27].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_OVERCURRENT) ? (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOW_OVERCURRENT] & 0x02) : 0; // Mow right motor overcurrent
			// Accelerometer axes are read as unsigned 16-bit values and then passed through
			// Convert_ushort_to_short before being stored.
			RobotResponse.Telemetry.Values[28].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_X) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_X) ) : 0; // Accelerometer X axis value
			RobotResponse.Telemetry.Values[29].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Y) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Y) ) : 0; // Accelerometer Y axis value
			RobotResponse.Telemetry.Values[30].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Z) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Z) ) : 0; // Accelerometer Z axis value
			RobotResponse.Telemetry.Values[31].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_STATE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_STATE] : 0; // Wire detection state code
			RobotResponse.Telemetry.Values[32].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_AMPLITUDE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_AMPLITUDE] : 0; // Left wire signal amplitude value for fence detection
			RobotResponse.Telemetry.Values[33].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_AMPLITUDE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_AMPLITUDE] : 0; // Right wire signal amplitude value for fence detection
			// One byte carries two 3-bit gain fields. This slot takes bits 0 to 2, giving a range
			// of 0 to 7.
			RobotResponse.Telemetry.Values[34].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_GAIN) ? (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_GAIN] & 0x07) : 0; // Wire detection gain
			// This slot takes bits 3 to 5 of the same byte, shifted down, giving 0 to 7. For a
			// byte of 0x1D (29), slot 34 gets 5 and slot 35 gets 3. Bits 6 and 7 are not used by
			// either slot.
			RobotResponse.Telemetry.Values[35].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_GAIN) ? ((incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_GAIN] >> 3) & 0x07) : 0; // Wire detection gain
			RobotResponse.Telemetry.Values[36].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_SIGNAL_DETECT) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_SIGNAL_DETECT] : 0; // Relative amplitudes of the signals for fence detection
			RobotResponse.Telemetry.Values[37].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT) : 0; // Left absolute despite the way how the transitions of the wire signal between the inside and outside states are counted
			RobotResponse.Telemetry.Values[38].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT) : 0; // Right absolute value  despite the way how the transitions of the wire signal between the inside and outside states are counted
			RobotResponse.Telemetry.Values[39].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION) : 0; // Robot angle heading direction
			// The odometry distance, wheel tick and linear amplitude fields are all read through
			// Convert_byte_array_to_ulong_value and then cast to int.
			RobotResponse.Telemetry.Values[40].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE) : 0; // Travelled distance without the way whether the robot stopped (> 0 means forward travel only, < 0 means backward travel only, = 0 means the robot was not traveling at all)
			RobotResponse.Telemetry.Values[41].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_LEFT_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_LEFT_TICKS) : 0; // Driver rear left wheel odometer ticks without the way whether the robot stopped
			RobotResponse.Telemetry.Values[42].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_RIGHT_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_RIGHT_TICKS) : 0; // Driver rear right wheel odometer ticks without the way whether the robot stopped
			RobotResponse.Telemetry.Values[43].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_HUMIDITY_READING) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HUMIDITY_READING] : 0; // Humidity sensor value
			RobotResponse.Telemetry.Values[44].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS) : 0; // Front wheel odometer ticks count without the way whether the robot stopped
			RobotResponse.Telemetry.Values[45].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_HANDLE_STATE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HANDLE_STATE] : 0; // Right hand handle sensor reading
			RobotResponse.Telemetry.Values[46].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_HANDLE_READING) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HANDLE_READING] : 0; // Left hand handle sensor reading
			RobotResponse.Telemetry.Values[47].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY_MAX) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY_MAX] : 0; // Battery remaining capacity
			RobotResponse.Telemetry.Values[48].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_VOLT) : 0; // Battery total voltage of all the cells
			RobotResponse.Telemetry.Values[49].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_1_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_1_VOLT) : 0; // 1st battery cell absolute voltage value
			RobotResponse.Telemetry.Values[50].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_2_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_2_VOLT) : 0; // 2nd battery cell absolute voltage value
			RobotResponse.Telemetry.Values[51].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_3_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_3_VOLT) : 0; // 3rd battery cell absolute voltage value
			RobotResponse.Telemetry.Values[52].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_4_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_4_VOLT) : 0; // 4th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[53].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_5_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_5_VOLT) : 0; // 5th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[54].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_6_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_6_VOLT) : 0; // 6th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[55].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_7_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_7_VOLT) : 0; // 7th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[56].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_8_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_8_VOLT) : 0; // 8th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[57].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_TEMPERATURE) ? GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RS_TELEMETRY_BATTERY_TEMPERATURE]) : 0; // Battery temperature
			RobotResponse.Telemetry.Values[58].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY) : 0; // Battery total capacity
			// Battery current is the only ulong-based field passed through Convert_ulong_to_slong
			// before the int cast. It is stored from a signed conversion, while the other ulong
			// fields are not.
			RobotResponse.Telemetry.Values[59].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CURRENT) ? (int)GlobalFunctions.Convert_ulong_to_slong(GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CURRENT)) : 0; // Battery current
			RobotResponse.Telemetry.Values[60].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_STATE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_BATTERY_STATE] : 0; // Battery state : 1 = battery full , 2 = battery protection activated , 3 = battery too weak
			RobotResponse.Telemetry.Values[61].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_CHARGE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_CHARGE_VOLT) : 0; // Charge voltage
			RobotResponse.Telemetry.Values[62].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_CHARGE_CURRENT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_CHARGE_CURRENT) : 0; // Charge current
			RobotResponse.Telemetry.Values[63].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_CHARGE_PWM) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_CHARGE_PWM] : 0; // Charge PWM
			RobotResponse.Telemetry.Values[64].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_CHARGE_STAGE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_CHARGE_STAGE] : 0; // Battery charge stage
			RobotResponse.Telemetry.Values[65].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_CHARGE_SOURCE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_CHARGE_SOURCE] : 0; // Charge source : 1 = coil , 2 = usb , 3 = power ac connector
			// Tilt angles follow the same unsigned 16-bit then Convert_ushort_to_short path as the
			// accelerometer axes.
			RobotResponse.Telemetry.Values[66].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_TILT_STATE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_TILT_STATE] : 0; // IMU tilt state flag
			RobotResponse.Telemetry.Values[67].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_TILT_ANGLE_VERTICAL) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_TILT_ANGLE_VERTICAL) ) : 0; // IMU vertical tilt angle value
			RobotResponse.Telemetry.Values[68].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_TILT_ANGLE_HORIZONTAL) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_TILT_ANGLE_HORIZONTAL) ) : 0; // IMU horizontal tilt angle value
			RobotResponse.Telemetry.Values[69].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_SLOPE_STATE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SLOPE_STATE] : 0; // Slope state code
			RobotResponse.Telemetry.Values[70].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_SYSTEM_SWITCH_STATE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SYSTEM_SWITCH_STATE] : 0; // Not applicable for most of the robots
			RobotResponse.Telemetry.Values[71].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MAINBOARD_TEMPERATURE) ? GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MAINBOARD_TEMPERATURE]) : 0; // Main board temperature
			// Bit 0 of the IR sensor byte, giving 0 or 1.
			RobotResponse.Telemetry.Values[72].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_IR_SENSORS) ? (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_IR_SENSORS] & 0x01) : 0; // Front obstacle collision IR sensor
			// Bit 1 of the IR sensor byte, shifted down, so this slot also holds 0 or 1.
			RobotResponse.Telemetry.Values[73].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_IR_SENSORS) ? ((incoming_packet[API_MSG_TYPE_RS_TELEMETRY_IR_SENSORS] >> 1) & 0x01) : 0; // Rear obstacle collision IR sensor
			// Four one-bit fields share the motors direction byte: bits 0, 1, 2 and 3 fill slots
			// 74 to 77, each holding 0 or 1. A byte of 0x05 gives 1, 0, 1, 0. The trailing
			// comments give opposite meanings for slots 74 and 75 versus slots 76 and 77.
			RobotResponse.Telemetry.Values[74].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION) ? (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION] & 0x01) : 0; // Motors direction : true = backward , false = forward
			RobotResponse.Telemetry.Values[75].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION) ? ((incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION] >> 1) & 0x01) : 0; // Motors direction : true = backward , false = forward
			RobotResponse.Telemetry.Values[76].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION) ? ((incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION] >> 2) & 0x01) : 0; // Motors direction : true = forward , false = backward
			RobotResponse.Telemetry.Values[77].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION) ? ((incoming_packet[API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION] >> 3) & 0x01) : 0; // Motors direction : true = forward , false = backward
			RobotResponse.Telemetry.Values[78].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_SYSTEM_SWITCH_VOLTAGE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_SYSTEM_SWITCH_VOLTAGE) : 0; // System switch voltage
			// System time is stored from a single byte at its offset, unlike the robot clock in
			// slot 5, which is read through the ulong conversion.
			RobotResponse.Telemetry.Values[79].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_SYSTEM_TIME) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SYSTEM_TIME] : 0; // System time
			RobotResponse.Telemetry.Values[80].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_RELATIVE_AMPLITUDE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_RELATIVE_AMPLITUDE] : 0; // Left relative amplitude value
			RobotResponse.Telemetry.Values[81].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_RELATIVE_AMPLITUDE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_RELATIVE_AMPLITUDE] : 0; // Right relative amplitude value
			// Slots 82 to 85 carry no trailing description. Their meaning comes only from their
			// offset constant names.
			RobotResponse.Telemetry.Values[82].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_ODOMETER_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_ODOMETER_TICKS) : 0;
			RobotResponse.Telemetry.Values[83].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_ODOMETER_TICKS) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_ODOMETER_TICKS) : 0;
			RobotResponse.Telemetry.Values[84].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY_CHARGE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY_CHARGE) : 0;
			RobotResponse.Telemetry.Values[85].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_CHARGE_BATTERY_CELL_VOLT_BALANCE) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_CHARGE_BATTERY_CELL_VOLT_BALANCE] : 0;
			// Slot 86 is copied into Robot_info below. It is read as a single byte.
			RobotResponse.Telemetry.Values[86].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_TEST_ID) ? incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_TEST_ID] : 0; // Altered test id by the chosen test mode (= 0 means normal producion or limited mode , > 0 means test has been enabled)
			RobotResponse.Telemetry.Values[87].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE) : 0; // Linear amplitude for the left wire
			RobotResponse.Telemetry.Values[88].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE) ? (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE) : 0; // Linear amplitude for the right wire
			RobotResponse.Telemetry.Values[89].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE) : 0; // Frequency magnitude value for fence detection
			RobotResponse.Telemetry.Values[90].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE) : 0; // Frequency magnitude value for fence detection
			RobotResponse.Telemetry.Values[91].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE) : 0; // Double frequency magnitude value for fence detection
			RobotResponse.Telemetry.Values[92].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE) : 0; // Double frequency magnitude value for fence detection
			// Phase shift and sensor gain fields use the unsigned 16-bit then
			// Convert_ushort_to_short path.
			RobotResponse.Telemetry.Values[93].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_PHASE_SHIFT) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_PHASE_SHIFT) ) : 0; // Left phase shift value for fence detection
			RobotResponse.Telemetry.Values[94].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT) ) : 0; // Right phase shift value for fence detection
			// As the trailing comment says, gain is three times larger in modes 1 and 2 than in
			// mode 0. The stored value is not divided here, so readers that compare across modes
			// have to scale it themselves.
			RobotResponse.Telemetry.Values[95].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_SENSOR_GAIN) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_SENSOR_GAIN) ) : 0; // Left sensor gain value for fence detection (triple times bigger in modes 1 and 2 comparing mode 0, thus it is applicable to divide by three)
			RobotResponse.Telemetry.Values[96].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_SENSOR_GAIN) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_SENSOR_GAIN) ) : 0; // Right sensor gain value for fence detection (triple times bigger in modes 1 and 2 comparing mode 0, thus it is applicable to divide by three)
			// Slots 97 to 104 come from the *_ABSOLUTE_VOLT offsets, which are separate from the
			// *_CELL_n_VOLT offsets read into slots 49 to 56, even though the trailing comments
			// are the same.
			RobotResponse.Telemetry.Values[97].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_1_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_1_ABSOLUTE_VOLT) : 0; // 1st battery cell absolute voltage value
			RobotResponse.Telemetry.Values[98].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_2_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_2_ABSOLUTE_VOLT) : 0; // 2nd battery cell absolute voltage value
			RobotResponse.Telemetry.Values[99].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_3_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_3_ABSOLUTE_VOLT) : 0; // 3rd battery cell absolute voltage value
			RobotResponse.Telemetry.Values[100].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_4_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_4_ABSOLUTE_VOLT) : 0; // 4th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[101].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_5_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_5_ABSOLUTE_VOLT) : 0; // 5th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[102].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_6_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_6_ABSOLUTE_VOLT) : 0; // 6th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[103].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_7_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_7_ABSOLUTE_VOLT) : 0; // 7th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[104].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_8_ABSOLUTE_VOLT) ? GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_8_ABSOLUTE_VOLT) : 0; // 8th battery cell absolute voltage value
			RobotResponse.Telemetry.Values[105].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_HORIZONTAL_RAW) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_HORIZONTAL_RAW) ) : 0; // Accelerometer horizontal axis value
			RobotResponse.Telemetry.Values[106].Value=(data_size > API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_VERTICAL_RAW) ? GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet , API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_VERTICAL_RAW) ) : 0; // Accelerometer vertical axis value

			// These copies run after every slot above has been filled, so Robot_info always
			// reflects this packet. Moving them earlier would publish the previous packet's
			// values. When a packet is too short to reach a field, the copied value is 0.
			GlobalVariables.Robot_info.Battery_voltage = RobotResponse.Telemetry.Values[48].Value;
			// Slot 86, the test id: 0 means normal production or limited mode, above 0 means a
			// test mode is enabled.
			GlobalVariables.Robot_info.Software_test_id = RobotResponse.Telemetry.Values[86].Value;
			GlobalVariables.Robot_info.Software_release_id = RobotResponse.Telemetry.Values[8].Value;
			// Slot 7 is read from the SOFTWARE_VERSION offset, and its trailing comment names it
			// ModelID. It is stored here as ModelID.
			GlobalVariables.Robot_info.ModelID = RobotResponse.Telemetry.Values[7].Value;
		}

	}
}
