/*
 * Converts raw robot readings (temperatures, voltages, battery and charge states, wire, bumper,
 * lift and tilt sensors, versions, dates) into display strings, and packs and unpacks the
 * big-endian integers and bit fields these readings travel in. Other helpers rename between
 * snake_case enum items and display text, parse and write a braced range notation, deep-copy
 * objects and read Description attributes. Most methods are stateless and stand alone; a few read
 * shared state in GlobalVariables, DataStore, Properties.Settings and Manager. The two GSM checks
 * first read an EEPROM flag. They then make three gateway calls in a fixed order, and the session
 * ID from the first call addresses the next two.
 */
using Server.API;
using Infra;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Infra.RobotObjects;

namespace Server
{
    public static class GlobalFunctions
    {

        /// <summary>
        /// Deep-copies source by writing it with BinaryFormatter to an in-memory stream and reading
        /// it back, so the copy is a new object graph. The check is on the static type T, not the
        /// runtime object. An interface or base type T that is not marked serializable is rejected
        /// even if the object is. A serializable T with a non-serializable field still fails inside
        /// Serialize.
        /// </summary>
        public static T Clone<T>(T source)
        {
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                // The stream must be rewound after writing, otherwise Deserialize would start
                // reading at the end and fail.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Adds 2^i for every true element, so index 0 is the least significant bit: {true, false,
        /// true} gives 1 + 4 = 5. The result is a double, so it stays exact only while the sum fits
        /// in the 53 bits of a double's mantissa.
        /// </summary>
        public static double Convert_bool_array_to_bitmap(bool[] array)
        {
            double bitmap = 0.00;
            for (int bit_position = 0; bit_position < array.Count(); bit_position++)
            {
                if (array[bit_position])
                {
                    bitmap += Math.Pow(2, bit_position);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Builds the binary digits of value, then reverses them so the returned array runs most
        /// significant first, the opposite order to Convert_bool_array_to_bitmap. For 6, pow is 2
        /// and the loop sets index 2 (4) and index 1 (2), giving {false, true, true}; the reverse
        /// returns {true, true, false}. Zero returns one false element.
        /// </summary>
        public static bool[] dec_to_bitmap(int value)
        {
            if (value == 0)
            {
                return new bool[1];
            }
            // pow is the index of the highest set bit, and the array gets pow + 1 entries, one per
            // binary digit.
            int pow = (int)(Math.Log(value) / Math.Log(2));
            bool[] bitmap = new bool[pow + 1];
            for (int i = pow; i >= 0; i--)
            {
                int dividend = (int)Math.Pow(2, i);
                // Walks from the highest power down and subtracts each power that still fits;
                // skipped powers stay false.
                if (dividend > value)
                {
                    continue;
                }
                bitmap[i] = true;
                value -= dividend;
            }
            Array.Reverse(bitmap);
            return bitmap;
        }

        /// <summary>
        /// Turns a snake_case name into PascalCase. The first character is upper-cased, each
        /// underscore is dropped and the character after it is upper-cased, and all other
        /// characters are copied unchanged, so "robot_type" becomes "RobotType". An empty string
        /// returns empty.
        /// </summary>
        public static string Convert_string_to_enum_type(string var_name)
        {
            string new_var_name = string.Empty;
            for (int i = 0; i < var_name.Length; i++)
            {
                if (i == 0)
                {
                    new_var_name += Char.ToUpper(var_name[i]).ToString();
                    continue;
                }
                if (var_name[i] == '_')
                {
                    // Skips the underscore by advancing i. An underscore as the last character
                    // moves i past the end, and the indexer throws.
                    i++;
                    new_var_name += Char.ToUpper(var_name[i]).ToString();
                    continue;
                }
                new_var_name += var_name[i].ToString();
            }
            return new_var_name;
        }

        /// <summary>
        /// Turns a snake_case enum item into words with a capital first letter, so "low_battery"
        /// becomes "Low Battery". Letters after the first of each word keep their case.
        /// </summary>
        public static string Convert_enum_item_to_string(string enum_name)
        {
            string new_enum_name = string.Empty;
            // Underscores become spaces before the split, so input that already has spaces is
            // split on those too. An empty word, from a doubled underscore or an empty input,
            // makes the [0] index throw.
            List<string> old_enum_name = enum_name.Replace("_", " ").Split(' ').ToList();
            for (int i = 0; i < old_enum_name.Count(); i++)
            {
                new_enum_name += Char.ToUpper(old_enum_name[i][0]) + old_enum_name[i].Substring(1) + " ";
            }
            // Drops the trailing space that the loop adds after the last word.
            new_enum_name = new_enum_name.Remove(new_enum_name.Length - 1);
            return new_enum_name;
        }

        /// <summary>
        /// Reverse of Convert_enum_item_to_string. It splits on spaces, lower-cases the first
        /// letter of each word and joins the words with underscores, so "Low Battery" becomes
        /// "low_battery". Two spaces in a row produce an empty word, and the [0] index throws.
        /// </summary>
        public static string Convert_string_to_enum_item(string name)
        {
            string new_enum_name = string.Empty;
            List<string> old_enum_name = name.Split(' ').ToList();
            for (int i = 0; i < old_enum_name.Count(); i++)
            {
                new_enum_name += Char.ToLower(old_enum_name[i][0]) + old_enum_name[i].Substring(1) + "_";
            }
            // Drops the trailing underscore added after the last word.
            new_enum_name = new_enum_name.Remove(new_enum_name.Length - 1);
            return new_enum_name;
        }
        /// <summary>
        /// All arithmetic is on long, so the fraction is cut off before the result becomes a
        /// double. 25 gives 25*90/5 = 450, plus 320 = 770, divided by 10 = 77. 26 gives 788/10 = 78
        /// rather than 78.8.
        /// </summary>
        public static double Convert_celsius_to_fahrenheit(long temperature)
        {
            return ((temperature * 90 / 5) + 320) / 10;
        }

        /// <summary>
        /// Integer division truncates here too: 100 cm gives 3937000 / 100000 = 39, not 39.37.
        /// </summary>
        public static double Convert_centimeter_to_inch(long centimeter)
        {
            return (39370 * centimeter) / 100000;
        }

        /// <summary>
        /// The constant is a long, so the product does not overflow int. 10 m gives 3280840 /
        /// 100000 = 32, with the fraction dropped.
        /// </summary>
        public static double Convert_meter_to_feet(int meter)
        {
            return (328084L * meter) / 100000;
        }

        /// <summary>
        /// Appends a degree sign and a unit letter to the reading, so 23 becomes "23°C".
        /// </summary>
        public static string Convert_robot_temperature_to_string(long temperature)
        {
            // fh_enable is fixed to false here, so the reading is always printed unchanged with
            // the C suffix.
            bool fh_enable = false;
            string string_temp;
            string letter;

            if (fh_enable == true)
            {
                string_temp = Convert_celsius_to_fahrenheit(temperature).ToString();
                if (string_temp.IndexOf(".") > 0)
                {
                    string_temp = string_temp.Substring(0, string_temp.IndexOf("."));
                }
                letter = "F";
            }
            else
            {
                string_temp = temperature.ToString();
                letter = "C";
            }

            return string.Format("{0}{1}{2}", string_temp, '°', letter);
        }

        /// <summary>
        /// Divides in decimal and prints three decimals in the current culture's format: capacity
        /// 12345 with resolution 10 gives "1234.500mAH". A resolution of zero makes the decimal
        /// division throw.
        /// </summary>
        public static string Convert_robot_capacity_to_string(long capacity,
            long resolution, string units = "mAH")
        {
            return ((decimal)capacity / resolution).ToString("F3") + units;
        }

        public static string Convert_robot_voltage_to_string(long voltage)
        {
            // Divides by 1000 before adding V. 12345 becomes 12.345, and Math.Round on a decimal
            // rounds midpoints to even, so the text is "12.34V".
            decimal num = (decimal)voltage / 1000;
            return Math.Round(num, 2).ToString() + "V"; ;
        }

        /// <summary>
        /// Maps codes 0 to 3 to names; any other code is returned as its number, so 7 gives "7".
        /// </summary>
        public static string Convert_robot_batery_state_to_string(long state)
        {
            switch (state)
            {
                case 0:
                    return "Fully Drained";
                case 1:
                    return "Low";
                case 2:
                    return "Recharge";
                case 3:
                    return "Ok";
            }
            return state.ToString();
        }

        /// <summary>
        /// Several codes share a label: 4 and 5 are Charge, 8 to 11 are Problem, 12 to 30 are
        /// Telemetry and 32 to 38 are Current Calibration. Codes outside 0 to 38 come back as their
        /// number, so 40 gives "40".
        /// </summary>
        public static string Convert_robot_charge_state_to_string(long state)
        {
            if (state == 0)
                return "Not in Charge";
            else if (state == 1)
                return "Init";
            else if (state == 2)
                return "Start";
            else if (state == 3)
                return "Fully Drained";
            else if ((state >= 4
               && state <= 5))
                return "Charge";
            else if (state == 6)
                return "Fully Charged";
            else if (state == 7)
                return "End";
            else if ((state >= 8
                && state <= 11))
                return "Problem";
            else if ((state >= 12
                && state <= 30))
                return "Telemetry";
            else if (state == 31)
                return "Discharge";
            else if ((state >= 32
                && state <= 38))
                return "Current Calibration";
            else
                return state.ToString();
        }

        /// <summary>
        /// Codes 1 to 8 name the problem. Code 0 leaves the switch through break and, like any
        /// unlisted code, gives "None".
        /// </summary>
        public static string Convert_robot_charge_problem_to_string(long reason)
        {
            switch (reason)
            {
                case 0:
                    break;
                case 1:
                    return "Charging Voltage (1)";
                case 2:
                    return "Charging Voltage (2)";
                case 3:
                    return "Charging Voltage (3)";
                case 4:
                    return "Charging Current";
                case 5:
                    return "Battery Communication";
                case 6:
                    return "Battery Charge Blocked";
                case 7:
                    return "Low Temperature";
                case 8:
                    return "High Temperature";
            }
            return "None";
        }

        /// <summary>
        /// Divides by 1000 and prints three decimals with an A suffix: 1500 gives "1.500A".
        /// </summary>
        public static string Convert_robot_current_to_string(long current)
        {
            return ((decimal)current / 1000).ToString("F3") + "A";
        }

        public static string Convert_robot_pwm_to_string(long pwm)
        {
            return pwm.ToString() + "%";
        }

        public static string Convert_robot_charge_source_to_string(long chargeSource)
        {
            switch (chargeSource)
            {
                case 0:
                    return "DS";
                case 1:
                    return "Regular";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Looks up the display name of a model ID in DataStore.RobotModels for the given robot
        /// type. It returns "N/A" when the list is null, when nothing matches, or when the lookup
        /// throws; the error is logged, not rethrown.
        /// </summary>
        public static string Convert_robot_software_version_to_string(long software_version, RobotType? robot_type = null)
        {
            string version = "N/A";
            try
            {
                RobotModel version_obj = null;
                // A missing type falls back to the type in GlobalVariables.Robot_info.
                if (robot_type == null)
                    robot_type = GlobalVariables.Robot_info.RobotType;
                if (DataStore.RobotModels != null)
                    version_obj = DataStore.RobotModels.FindLast(x => x.RobotType == robot_type && x.ModelID == software_version);
                if (version_obj != null)
                {
                    version = version_obj.Name;
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Error("Conversion error - " + ex.Message);
            }
            return version;

        }

        public static string Convert_robot_wire_signal_type_to_string(long signal_type_id)
        {
            switch (signal_type_id)
            {
                case 0:
                    return "A";
                case 1:
                    return "B";
                case 2:
                    return "C";
            }
            return "Unknown";
        }

        /// <summary>
        /// Casts the number to RobotSystemMode and returns that member's Description text. A number
        /// with no named member makes GetMember return nothing, so First throws. A member without a
        /// Description attribute leaves the attribute null, and reading Description throws. Neither
        /// case is caught here, unlike in GetDescription below.
        /// </summary>
        public static string Convert_robot_system_mode_to_string(long software_release_id)
        {
            GlobalVariables.RobotSystemMode system_mode = (GlobalVariables.RobotSystemMode)software_release_id;
            return system_mode.GetType().GetMember(system_mode.ToString()).First().GetCustomAttribute<DescriptionAttribute>().Description;
        }
        /// <summary>
        /// Splits the ID into a major part and a minor part, the minor part being the last two
        /// decimal digits padded to two places. 1203 gives "v12.03" and 1215 gives "v12.15". Zero
        /// returns an empty string instead of a version.
        /// </summary>
        public static string Convert_robot_software_release_id_to_string(long software_release_id, string prefix = "v")
        {
            if (software_release_id == 0)
                return "";
            long old = software_release_id / 100;
            long cur = software_release_id % 100;
            if (cur.ToString().Length == 1)
                return prefix + old.ToString() + ".0" + cur.ToString();
            else
                return prefix + old.ToString() + "." + cur.ToString();
        }


        /// <summary>
        /// Decodes a wire reading in one of two encodings chosen by wire_type: type 0 uses states 1
        /// and 2, and type 1 uses 16, 32 and 48. State 0 is IN in both. States 1 and 16 are IN when
        /// sensor is 0, and states 2 and 32 are IN when sensor is 1. Otherwise the result is OUT,
        /// or INVALID when wire_count is exactly 2000. Unknown wire types, and unknown states under
        /// type 1, give an empty string.
        /// </summary>
        public static string Convert_robot_wire_state_to_string(long wire_state, long sensor,
            int wire_type, int wire_count)
        {
            if (wire_type == 0)
            {
                switch (wire_state)
                {
                    case 0:
                        return "IN";
                    case 1:
                        if (sensor == 0)
                            return "IN";

                        if (wire_count == 2000)
                            return "INVALID";
                        return "OUT";
                    case 2:
                        if (sensor == 1)
                            return "IN";

                        if (wire_count == 2000)
                            return "INVALID";

                        return "OUT";
                }
                // Type 0 states outside 0 to 2 are not rejected. They get the same OUT or INVALID
                // result as state 1 or 2 with a mismatched sensor.
                if (wire_count == 2000)
                    return "INVALID";
                return "OUT";
            }
            else if (wire_type == 1)
            {
                switch (wire_state)
                {
                    case 0:
                        return "IN";
                    case 16:
                        if (sensor == 0)
                            return "IN";

                        if (wire_count == 2000)
                            return "INVALID";
                        return "OUT";
                    case 32:
                        if (sensor == 1)
                            return "IN";

                        if (wire_count == 2000)
                            return "INVALID";

                        return "OUT";
                    // State 48 never returns IN, whatever sensor holds.
                    case 48:

                        if (wire_count == 2000)
                            return "INVALID";
                        return "OUT";
                    default:
                        return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Only the exact value 1 is Detect; any other value, including 3 with the low bit set, is
        /// Clear.
        /// </summary>
        public static string Convert_robot_tilt_state_to_string(long state)
        {
            int detect_bit = 1;
            return state == detect_bit ? "Detect" : "Clear";
        }

        public static string Convert_robot_angle_to_string(long angle)
        {
            return angle + "°";
        }

        /// <summary>
        /// Prints a distance with a unit suffix and passes the -1 sentinel through as the bare text
        /// "-1".
        /// </summary>
        public static string Convert_robot_distance_to_string(long distance)
        {
            // dist_feet_enable is fixed to false, so the else branch runs and 150 gives "150cm".
            bool dist_feet_enable = false;
            if (distance == -1)
                return "-1";
            else
            {
                string string_dist, dist_unit;
                if (dist_feet_enable == true)
                {
                    string_dist = Convert_centimeter_to_inch(distance).ToString();
                    if (string_dist.IndexOf(".") + 2 > 0)
                    {
                        string_dist = string_dist.Substring(0, string_dist.IndexOf(".") + 2);
                    }
                    dist_unit = "inch";
                }
                else
                {
                    dist_unit = "cm";
                    string_dist = distance.ToString();
                }
                return string.Format("{0}{1}", string_dist, dist_unit);
            }
        }

        public static string Convert_robot_drive_direction_to_string(long direction)
        {
            switch (direction)
            {
                case 0:
                    return "FWD";
                case 1:
                    return "BWD";
                default:
                    return "Unknown";
            }
        }

        public static string Convert_robot_mow_direction_to_string(long direction)
        {
            switch (direction)
            {
                case 0:
                    return "CCW";
                case 1:
                    return "CW";
                default:
                    return "Unknown";
            }
        }
        public static string Convert_robot_speed_to_string(long speed)
        {
            return speed + "RPM";
        }

        public static string Convert_robot_lift_state_to_string(long state)
        {
            switch (state)
            {
                case 0:
                    return "Clear";
                case 1:
                    return "Lift";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Tests bit sensor_id in both masks, and lift takes precedence over load. For sensor_id 2
        /// the mask is 4. lift_state 1 with load_state 6 gives "Load", while lift_state 4 gives
        /// "Lift" whatever load_state holds.
        /// </summary>
        public static string Convert_robot_lift_and_load_state_to_string(int sensor_id, long lift_state, long load_state)
        {
            string state = "Clear";
            long sensor_bit_id = 1;
            // The shift is on a long, so each sensor_id from 0 to 63 selects a distinct bit.
            sensor_bit_id <<= sensor_id;
            if ((lift_state & sensor_bit_id) != 0)
            {
                state = "Lift";
            }
            else if ((load_state & sensor_bit_id) != 0)
            {
                state = "Load";
            }
            return state;
        }

        public static string Convert_robot_Handle_state_to_string(long state)
        {
            switch (state)
            {
                case 0:
                    return "Clear";
                case 1:
                    return "Lift";
                case 2:
                    return "Press";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Treats state as a bitmask (1 Left, 2 Right, 4 Front, 8 Rear) and joins every set side
        /// with " | ". 5 gives "Left | Front" and 15 gives "Left | Right | Front | Rear". Higher
        /// bits are ignored, so 16 alone gives "Clear".
        /// </summary>
        public static string Convert_rk_robot_bumper_state_to_string(long state)
        {
            string string_state = "";
            if ((state & 0) != 0)
            {
                string_state += "Clear ";
            }
            if ((state & 1) != 0)
            {
                string_state += "Left ";
            }
            if ((state & 2) != 0)
            {
                string_state += "Right ";
            }
            if ((state & 4) != 0)
            {
                string_state += "Front ";
            }
            if ((state & 8) != 0)
            {
                string_state += "Rear ";
            }
            if (string_state == "")
                string_state = "Clear";
            else
            {
                // The trailing space is removed before the replace so the joined text does not end
                // with a separator.
                if (string_state.EndsWith(" "))
                    string_state = string_state.Remove(string_state.Length - 1);
                string_state = string_state.Replace(" ", " | ");
            }
            return string_state;
        }

        /// <summary>
        /// Unlike Convert_rk_robot_bumper_state_to_string, this treats state as one code rather
        /// than a bitmask, so 3 means Front here.
        /// </summary>
        public static string Convert_robot_bumper_state_to_string(long state)
        {
            switch (state)
            {
                case 0:
                    return "Clear";
                case 1:
                    return "Left";
                case 2:
                    return "Right";
                case 3:
                    return "Front";
                case 4:
                    return "Rear";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Adds the first length - 1 bytes as unsigned values, leaving out the byte at length - 1,
        /// and returns the low byte of the bitwise complement of the sum. For {1, 2, 3, x} with
        /// length 4 the sum is 6 and the result is 0xF9 (249). length must not exceed data.Length.
        /// </summary>
        public static byte Check_sum(byte[] data, int length)
        {
            uint sum = 0;
            for (int i = 0; i < length - 1; i++)
            {
                sum += (uint)data[i];
            }
            return (byte)~sum;
        }

        /// <summary>
        /// Builds an empty DataTable with string columns in the given order. A repeated name makes
        /// Columns.Add throw.
        /// </summary>
        public static DataTable Get_table_with_columns(string[] columns_names)
        {
            DataTable dt = new DataTable();
            foreach (string column_name in columns_names)
            {
                dt.Columns.Add(new DataColumn(column_name, Type.GetType("System.String")));
            }
            return dt;
        }

        /// <summary>
        /// Reinterprets a 32-bit unsigned value as two's-complement signed. Above int.MaxValue the
        /// unchecked cast gives the signed value, -~x is x + 1, and the decrement undoes it. For
        /// example, 0xFFFFFFFF casts to -1, ~(-1) is 0, -0 is 0, and 0 - 1 gives -1. Values up to
        /// int.MaxValue are returned unchanged.
        /// </summary>
        public static long Convert_ulong_to_slong(uint value_unsigned_long)
        {
            if (value_unsigned_long <= int.MaxValue)
                return (int)value_unsigned_long;

            int value = -~unchecked((int)Convert.ToUInt32(value_unsigned_long));
            value--;

            return value;
        }

        /// <summary>
        /// Reads two bytes big-endian: the byte at index is shifted left 8 and the next byte is
        /// added, so {0x12, 0x34} gives 0x1234. index + 1 must lie inside packet.
        /// </summary>
        public static ushort Convert_byte_array_to_ushort_value(byte[] packet, int index)
        {
            ushort value = 0;
            ushort[] temp = new ushort[2];
            for (int i = 0; i <= 1; i++)
            {
                int k = 8 - 8 * i;
                temp[i] = (ushort)packet[index + i];
                temp[i] <<= k;
                value += temp[i];
            }
            return value;
        }

        /// <summary>
        /// Reads four bytes big-endian, with the byte at index the most significant: {0x00, 0x00,
        /// 0x01, 0x02} gives 258.
        /// </summary>
        public static uint Convert_byte_array_to_ulong_value(byte[] packet, int index)
        {
            return (uint)(packet[index] << 24
                | packet[index + 1] << 16
                | packet[index + 2] << 8
                | packet[index + 3]);
        }

        /// <summary>
        /// Reads eight bytes with the two 32-bit halves swapped. Bytes index + 4 to index + 7 form
        /// the high half and bytes index to index + 3 the low half, each half big-endian. So 00 00
        /// 00 01 00 00 00 02 gives 0x0000000200000001.
        /// </summary>
        public static ulong Convert_byte_array_to_ulong_64_value(byte[] packet, int index)
        {
            return (ulong)packet[index + 4] << 56
                | (ulong)packet[index + 5] << 48
                | (ulong)packet[index + 6] << 40
                | (ulong)packet[index + 7] << 32
                | (ulong)packet[index] << 24
                | (ulong)packet[index + 1] << 16
                | (ulong)packet[index + 2] << 8
                | (ulong)packet[index + 3];
        }

        /// <summary>
        /// Reads the same four big-endian bytes as Convert_byte_array_to_ulong_value and
        /// reinterprets them as signed, so FF FF FF FF gives -1.
        /// </summary>
        public static long Convert_byte_array_to_slong_value(byte[] packet, int index)
        {
            return Convert_ulong_to_slong(Convert_byte_array_to_ulong_value(packet, index));
        }

        /// <summary>
        /// Reinterprets a 16-bit unsigned value as signed, with the complement done on an int. For
        /// 65535, ~x is -65536 and negation gives 65536. The short cast wraps that to 0 in the
        /// default unchecked context, and the decrement gives -1. 32768 becomes -32768 the same
        /// way.
        /// </summary>
        public static short Convert_ushort_to_short(ushort value_unsigned_short)
        {
            if (value_unsigned_short <= 32767)
                return (short)value_unsigned_short;

            short value = (short)(-~Convert.ToUInt16(value_unsigned_short));
            value--;

            return value;
        }

        /// <summary>
        /// Uses the same scheme for a byte. For 255, ~ gives -256, negation gives 256 and the
        /// decrement gives 255, which the sbyte cast wraps to -1. 128 becomes -128.
        /// </summary>
        public static sbyte Convert_ubyte_to_sbyte(byte value_unsigned_byte)
        {
            if (value_unsigned_byte <= 127)
                return (sbyte)value_unsigned_byte;

            long value = -~Convert.ToByte(value_unsigned_byte);
            value--;

            return (sbyte)value;
        }

        /// <summary>
        /// BitConverter returns the bytes in host order, and reversing them gives big-endian on a
        /// little-endian host, matching Convert_byte_array_to_ushort_value: 0x1234 gives {0x12,
        /// 0x34}.
        /// </summary>
        public static byte[] Convert_short_value_to_byte_array(short shortValue)
        {
            return Enumerable.Reverse(BitConverter.GetBytes(shortValue)).ToArray();
        }

        /// <summary>
        /// The argument is a uint, so four bytes are written. They are reversed from host order the
        /// same way, so the result reads back with Convert_byte_array_to_ulong_value.
        /// </summary>
        public static byte[] Convert_long_value_to_byte_array(uint longValue)
        {
            return Enumerable.Reverse(BitConverter.GetBytes(longValue)).ToArray();
        }

        /// <summary>
        /// Finds the first parameter with the given ID in the response. It returns that parameter's
        /// current value, or its default value when return_default_value is set. -1 is returned
        /// when no parameter has that ID.
        /// </summary>
        public static long Get_eeprom_value_by_id(int parameter_id,
            RobotResponse.EEpromResponse response_from_class, bool return_default_value = false)
        {
            RobotResponse.EEpromResponse.EEpromParameter parameter =
                response_from_class.Values.Find(param => param.ID == parameter_id);
            if (parameter == null)
                return -1;
            else
            {
                if (return_default_value)
                {
                    return parameter.DefaultValue;
                }
                else
                    return parameter.Value;
            }
        }

        /// <summary>
        /// Maps the three interval values 24, 84 and 168 to High, Medium and Low; any other value
        /// gives an empty string.
        /// </summary>
        public static string Convert_mow_cycle_interval_robot_to_pc(int mow_cycle_interval)
        {
            switch (mow_cycle_interval)
            {
                case 24:
                    return "High";
                case 84:
                    return "Medium";
                case 168:
                    return "Low";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the marker name at marker_id. The last entry of GlobalVariables.marker_name
        /// covers every ID from Length - 1 upward.
        /// </summary>
        public static string Convert_marker_id_robot_to_pc(int marker_id)
        {
            try
            {
                // With five names, IDs 0 to 3 return their own entry and IDs of 4 or more return
                // the fifth. A negative ID throws in the indexer and an empty array throws in
                // Last; both are caught and give null.
                if (marker_id < GlobalVariables.marker_name.Length - 1)
                {
                    return GlobalVariables.marker_name[marker_id];
                }
                return GlobalVariables.marker_name.Last();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Formats a minute count as hours and minutes, so 90 gives "01:30". hh is the hours part
        /// of the TimeSpan, so whole days are dropped and 1500 minutes (1 day, 1 hour) gives
        /// "01:00".
        /// </summary>
        public static string Convert_time_minutes_robot_to_pc(long time_minutes)
        {
            TimeSpan ts = new TimeSpan(0, (int)time_minutes, 0);
            return ts.ToString("hh\\:mm");
        }

        /// <summary>
        /// Counts date_day_count days forward from the fixed calendar start and formats the result
        /// as day, month and two-digit year. -1 means no date and gives "NotSet".
        /// </summary>
        public static string Convert_date_robot_to_pc(long date_day_count)
        {
            string res;
            DateTime _firstDayOfCalendar = new DateTime(2000, 1, 1);
            res = "NotSet";
            if (date_day_count != -1)
            {
                res = _firstDayOfCalendar.AddDays(date_day_count).ToString("dd/MM/yy");
            }
            return res;
        }

        /// <summary>
        /// Uses the same day count as Convert_date_robot_to_pc but returns a DateTime, or null for
        /// the -1 sentinel. Other negative counts are not special: they move back from the start
        /// date.
        /// </summary>
        public static DateTime? ConvertDateRobotToDateTime(long date_day_count)
        {
            DateTime _firstDayOfCalendar = new DateTime(2000, 1, 1);
            if (date_day_count != -1)
            {
                DateTime date = _firstDayOfCalendar.AddDays(date_day_count);
                return date;
            }
            return null;
        }

        /// <summary>
        /// Works like Convert_robot_distance_to_string, except that the unit comes from the
        /// distance_format_feet user setting, so the same value may print as centimetres or inches
        /// depending on that setting. -1 passes through as "-1".
        /// </summary>
        public static string Convert_distance_in_centimeters_to_string(long distance)
        {
            string dist_string_to_database;
            if (distance == -1)
            {
                dist_string_to_database = "-1";
            }
            else
            {
                string string_dist, dist_unit;
                if (Properties.Settings.Default.distance_format_feet)
                {
                    // Convert_centimeter_to_inch truncates with integer division, so the text
                    // normally has no point. When one appears, the Substring keeps one digit after
                    // it.
                    string_dist = Convert_centimeter_to_inch(distance).ToString();
                    if (string_dist.IndexOf(".") > 0)
                    {
                        string_dist = string_dist.Substring(0, string_dist.IndexOf(".") + 2);
                    }
                    dist_unit = "inch";
                }
                else
                {
                    dist_unit = "cm";
                    string_dist = distance.ToString();
                }
                dist_string_to_database = string.Format("{0}{1}", string_dist, dist_unit);
            }
            return dist_string_to_database;
        }

        /// <summary>
        /// Returns a mask with only the given bit set, so 3 gives 8. For int, C# uses only the low
        /// five bits of the shift count, so 32 gives 1 again.
        /// </summary>
        public static int Bit_bitmap(int bit)
        {
            return 1 << bit;
        }

        /// <summary>
        /// Extracts bits start_index to stop_index inclusive and moves them down to bit 0. For 180
        /// (10110100) with start 2 and stop 4, 180 &gt;&gt; 2 is 45, the mask is 2^3 - 1 = 7, and
        /// 45 &amp; 7 gives 5 (101).
        /// </summary>
        public static byte Get_bit_from_bitmap(byte bitmap, byte start_index, byte stop_index)
        {
            return (byte)((byte)(bitmap >> start_index) &
                (byte)(Math.Pow(2, stop_index - start_index + 1) - 1));
        }

        /// <summary>
        /// Returns the bit at index as 0 or 1, so bit 2 of 180 gives 1.
        /// </summary>
        public static byte Get_bit_from_bitmap(byte bitmap, byte index)
        {
            return (byte)((bitmap >> index) & 1);
        }

        /// <summary>
        /// Shifts a ulong 1, so bits 0 to 63 can be tested: bitmap 0x10 with bit 4 returns true. As
        /// with any ulong shift, only the low six bits of the count are used.
        /// </summary>
        public static bool IsBITEnableInBitmap(ulong bitmap, byte bit)
        {
            ulong masked_to_get_only_bit = 1;
            masked_to_get_only_bit <<= bit;
            if ((bitmap & masked_to_get_only_bit) != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Parses text made of groups such as "{1-3,5:7}". The part before the colon fills range1
        /// and the part after fills range2, and each group gives one list entry. That example
        /// yields range1 {1, 2, 3, 5} and range2 {7}. The two lists of an entry may differ in
        /// length.
        /// </summary>
        public static List<GlobalVariables.DBComplexStringParse> Convert_db_complex_string_to_list(string data)
        {
            List<GlobalVariables.DBComplexStringParse> db_complex_list_to_string =
                new List<GlobalVariables.DBComplexStringParse>();
            try
            {
                // Splitting on '{' leaves an empty first piece, which is skipped below, and a
                // trailing '}' on each group, which is cut off next.
                string[] ranges_strings_list = data.Split('{');
                List<int> range1 = new List<int>();
                List<int> range2 = new List<int>();
                for (int j = 0; j < ranges_strings_list.Length; j++)
                {
                    if (ranges_strings_list[j] != string.Empty)
                    {
                        if (ranges_strings_list[j].EndsWith("}"))
                            ranges_strings_list[j] = ranges_strings_list[j].Remove(ranges_strings_list[j].Length - 1);
                        foreach (string item in ranges_strings_list[j].Split(':')[0].Split(','))
                        {
                            // An item holding "--" is parsed from its second character, so "--4"
                            // adds -4.
                            if (item.Contains("--"))
                            {
                                range1.Add(int.Parse(item.Substring(1)));
                                continue;
                            }
                            // "a-b" adds every integer from a to b inclusive; when a is greater
                            // than b nothing is added. A lone "-4" splits into an empty text and
                            // 4, and int.Parse of the empty text throws.
                            if (item.Contains("-"))
                            {
                                for (int t = int.Parse(item.Split('-')[0]); t <= int.Parse(item.Split('-')[1]); t++)
                                {
                                    range1.Add(t);
                                }
                                continue;
                            }
                            range1.Add(int.Parse(item));
                        }

                        foreach (string item in ranges_strings_list[j].Split(':')[1].Split(','))
                        {
                            if (item.Contains("--"))
                            {
                                range2.Add(int.Parse(item.Substring(1)));
                                continue;
                            }
                            if (item.Contains("-"))
                            {
                                for (int t = int.Parse(item.Split('-')[0]); t <= int.Parse(item.Split('-')[1]); t++)
                                {
                                    range2.Add(t);
                                }
                                continue;
                            }
                            range2.Add(int.Parse(item));
                        }

                        // The lists are handed to the entry and then replaced with new ones, so
                        // entries never share a list.
                        db_complex_list_to_string.Add(new GlobalVariables.DBComplexStringParse
                        {
                            range1 = range1,
                            range2 = range2
                        });
                        range1 = new List<int>();
                        range2 = new List<int>();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a group without a colon or a non-number, is logged. The
                // entries completed before it are returned, and the failing group is dropped.
                DebugExceptionCategory.Bug(Logger.Log, "Error", ex);
            }
            return db_complex_list_to_string;
        }

        /// <summary>
        /// Writes one "{a:b}" group per position, pairing range1[i] with range2[i], so range1 {1,
        /// 2} and range2 {7, 8} give "{1:7}{2:8}". range1 sets the count, and a range2 shorter than
        /// range1 makes the index throw. Ranges are never folded back into "a-b", so parsing the
        /// output gives one entry per pair rather than the original grouping.
        /// </summary>
        public static string Convert_db_complex_list_to_string(List<GlobalVariables.DBComplexStringParse> data)
        {
            string db_complex_string_list = string.Empty;
            foreach (GlobalVariables.DBComplexStringParse item in data)
            {
                for (int i = 0; i < item.range1.Count; i++)
                {
                    db_complex_string_list += "{" + item.range1[i].ToString() +
                        ":" + item.range2[i].ToString() + "}";
                }
            }
            return db_complex_string_list;
        }

        /// <summary>
        /// Opens the file in append mode, which creates it when missing, and writes all of bytes
        /// after any existing content.
        /// </summary>
        public static void Append_all_bytes(string path, byte[] bytes)
        {
            using (var stream = new FileStream(path, FileMode.Append))
            {
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
        }

        /// <summary>
        /// Returns the Description attribute text of an enum value, or the value's name when the
        /// member has no such attribute. It returns an empty string when the value has no named
        /// member, as with an undefined number cast to the enum.
        /// </summary>
        public static string GetDescription(Enum en)
        {
            Type type = en.GetType();
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                    return ((DescriptionAttribute)attrs[0]).Description;
            }
            else
            {
                return "";
            }

            return en.ToString();
        }

        /// <summary>
        /// Changes the Browsable flag of property strPropertyName on type T. It sets the private
        /// field of the BrowsableAttribute object that TypeDescriptor returns, found by name with
        /// IgnoreCase. The change is made on that attribute object, not on any instance of T. An
        /// unknown property name leaves descriptor null, and the next line throws.
        /// </summary>
        public static void SetBrowsableProperty<T>(string
         strPropertyName, bool bIsBrowsable)
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(typeof(T))[strPropertyName];
            BrowsableAttribute attrib = (BrowsableAttribute)
             descriptor.Attributes[typeof(BrowsableAttribute)];
            FieldInfo fieldBrowsable = attrib.GetType().GetField("Browsable",
                BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic);
            fieldBrowsable.SetValue(attrib, bIsBrowsable);
        }

        /// <summary>
        /// obj is not read; it lets the compiler infer T from an instance.
        /// </summary>
        public static void SetBrowsableProperty<T>(T obj, string strPropertyName, bool bIsBrowsable)
        {
            SetBrowsableProperty<T>(strPropertyName, bIsBrowsable);
        }

        /// <summary>
        /// Probes a robot's GSM link by SIM ID and returns a GsmConnectionErrorType value as an
        /// int. If the EEPROM flag says GSM is off, it stops with GsmDisable. Otherwise it opens a
        /// remote session, posts a fixed message under that session, then pulls the robot's
        /// replies. Success needs a non-empty Messages array and a message with Module 0 and
        /// Command 5. Any exception yields Exeption; any other outcome yields
        /// ExpectedDataNotRecived.
        /// </summary>
        public static int CheckGSMconnectionBySIMID(string simID)
        {
            try
            {

                string response = string.Empty;
                string sessionID = string.Empty;
                // The EEPROM read happens inside the try, so a failure there is also reported as
                // Exeption.
                if (!CheckGsmDisableEnable())
                {
                    return (int)GlobalVariables.GsmConnectionErrorType.GsmDisable;
                }

                #region SESSION
                // The session is requested with an empty serial number and the SIM ID;
                // Check_gsm_connection below does the reverse.
                WebRequest request = WebRequest.Create(string.Format("https://remote-gateway.example/RobotClient/CreateRemoteSessionBySimId?sn=&simId={0}&client=testPage&sessionid=0&stationname=1111&code=123", simID));
                WebResponse requestResponse = request.GetResponse();
                StreamReader responseSR = new StreamReader(requestResponse.GetResponseStream());
                response = responseSR.ReadToEnd().ToString();

                // The gateway reports an unknown robot as plain text, so the check is a substring
                // match on that message.
                if (response.Contains("Failed to receive RCM sim details by serial number"))
                {
                    return (int)GlobalVariables.GsmConnectionErrorType.GsmNotFoundOnServer;
                }
                else
                {
                    // The session ID is cut from the raw text between the first ID": and the comma
                    // after it. If either is missing, Substring throws and the result is reported
                    // as Exeption.
                    int startIndex = response.IndexOf("ID\":") + 4;
                    int stopIndex = response.IndexOf(",", startIndex) - startIndex;
                    sessionID = response.Substring(startIndex, stopIndex);
                }
                #endregion

                #region PULLPUSH
                // The session ID parsed above addresses this call and the pull that follows, so
                // both must run after the session step.
                request = WebRequest.Create(string.Format("https://remote-gateway.example/RobotClient/PullAndPushData?sessionid={0}&code=0", sessionID));
                request.ContentType = "application/json; charset=utf-8";
                string postData = "[187,0,5,0,0,63]";
                request.Method = "POST";
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] byteData = encoding.GetBytes(postData);
                request.ContentLength = byteData.Length;
                Stream newStream = request.GetRequestStream();
                newStream.Write(byteData, 0, byteData.Length);
                newStream.Close();
                HttpWebResponse res = (HttpWebResponse)request.GetResponse();

                using (StreamReader sr = new StreamReader(res.GetResponseStream()))
                {
                    // This reply is read but then overwritten by the pull reply; only the pull
                    // reply is inspected.
                    response = sr.ReadToEnd();
                }
                #endregion

                #region PULL
                request = WebRequest.Create(string.Format("https://remote-gateway.example/RobotClient/PullData?sessionid={0}&code=0", sessionID));
                request.ContentType = "application/json; charset=utf-8";
                request.Method = "GET";
                HttpWebResponse response_pull = (HttpWebResponse)request.GetResponse();
                using (StreamReader sr_pull = new StreamReader(response_pull.GetResponseStream()))
                {
                    response = sr_pull.ReadToEnd();
                }
                #endregion

                // "Messages":[ is 11 characters long. An empty array ends with the size at 0, and
                // then the result is ExpectedDataNotRecived.
                int startRobotMessagesIndex = response.IndexOf("Messages\":[") + 11;
                int stopRobotMessagesIndex = response.IndexOf("]", startRobotMessagesIndex);
                int RobotMessagesSize = stopRobotMessagesIndex - startRobotMessagesIndex;
                // A non-empty array alone is not enough: the reply must also contain the exact
                // text Module":0,"Command":5, with no spaces, for Success.
                if (RobotMessagesSize > 0)
                {
                    if (response.Contains("Module\":0,\"Command\":5"))
                    {
                        return (int)GlobalVariables.GsmConnectionErrorType.Success;
                    }
                }

            }
            catch (Exception ex)
            {
                // Network errors, HTTP error statuses (GetResponse throws on those) and parsing
                // failures all end here.
                DebugExceptionCategory.Bug(Logger.Log, "Gsm request error -", ex);
                return (int)GlobalVariables.GsmConnectionErrorType.Exeption;
            }

            return (int)GlobalVariables.GsmConnectionErrorType.ExpectedDataNotRecived;

        }




        /// <summary>
        /// Runs the same probe as CheckGSMconnectionBySIMID, except that the session is opened by
        /// the robot's serial number instead of its SIM ID. The gateway calls, the message check
        /// and the result codes are the same.
        /// </summary>
        public static int Check_gsm_connection(string robot_serial)
        {
            string response = string.Empty;
            string sessionID = string.Empty;
            
            try
            {
                if (!CheckGsmDisableEnable())
                {
                    return (int)GlobalVariables.GsmConnectionErrorType.GsmDisable;
                }

                #region SESSION
                WebRequest request = WebRequest.Create(string.Format("https://remote-gateway.example/RobotClient/CreateRemoteSession?sn={0}&simId=&client=testPage&sessionid=0&stationname=1111&code=123", robot_serial));
                WebResponse requestResponse = request.GetResponse();
                StreamReader responseSR = new StreamReader(requestResponse.GetResponseStream());
                response = responseSR.ReadToEnd().ToString();

                if (response.Contains("Failed to receive RCM sim details by serial number"))
                {
                    return (int)GlobalVariables.GsmConnectionErrorType.GsmNotFoundOnServer;
                }
                else
                {
                    int startIndex = response.IndexOf("ID\":") + 4;
                    int stopIndex = response.IndexOf(",", startIndex) - startIndex;
                    sessionID = response.Substring(startIndex, stopIndex);
                }
                #endregion

                #region PULLPUSH
                request = WebRequest.Create(string.Format("https://remote-gateway.example/RobotClient/PullAndPushData?sessionid={0}&code=0", sessionID));
                request.ContentType = "application/json; charset=utf-8";
                string postData = "[187,0,5,0,0,63]";
                request.Method = "POST";
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] byteData = encoding.GetBytes(postData);
                request.ContentLength = byteData.Length;
                Stream newStream = request.GetRequestStream();
                newStream.Write(byteData, 0, byteData.Length);
                newStream.Close();
                HttpWebResponse res = (HttpWebResponse)request.GetResponse();

                using (StreamReader sr = new StreamReader(res.GetResponseStream()))
                {
                    response = sr.ReadToEnd();
                }
                #endregion

                #region PULL
                request = WebRequest.Create(string.Format("https://remote-gateway.example/RobotClient/PullData?sessionid={0}&code=0", sessionID));
                request.ContentType = "application/json; charset=utf-8";
                request.Method = "GET";
                HttpWebResponse response_pull = (HttpWebResponse)request.GetResponse();
                using (StreamReader sr_pull = new StreamReader(response_pull.GetResponseStream()))
                {
                    response = sr_pull.ReadToEnd();
                }
                #endregion
                int startRobotMessagesIndex = response.IndexOf("Messages\":[") + 11;
                int stopRobotMessagesIndex = response.IndexOf("]", startRobotMessagesIndex);
                int RobotMessagesSize = stopRobotMessagesIndex - startRobotMessagesIndex;
                if (RobotMessagesSize > 0)
                {
                    if (response.Contains("Module\":0,\"Command\":5"))
                    {
                        return (int)GlobalVariables.GsmConnectionErrorType.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Gsm request error -", ex);
                return (int)GlobalVariables.GsmConnectionErrorType.Exeption;
            }

            return (int)GlobalVariables.GsmConnectionErrorType.ExpectedDataNotRecived;

        }

        /// <summary>
        /// Reads the GSM-enable EEPROM parameter through Manager, finding its index by the enum
        /// item name. Any nonzero value counts as enabled and zero as disabled.
        /// </summary>
        public static bool CheckGsmDisableEnable()
        {
            long value = Manager.Get_robot_eeprom_parameter_value_by_index
                 ((System.Int16)Manager.Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ENABLE_GSM", ""), false, true, 3000);
            return Convert.ToBoolean(value);
        }

        public static bool CheckIfRobotGsmIncludeFromPriority(string robot_seiral_number)
        {
            // Stays false when the part lookup returns null or reports a non-zero error number.
            bool flag = false;
            Dictionary<ERPPart, string> partList = new Dictionary<ERPPart, string>();
            partList = PriorityAPI.Get_part_info(robot_seiral_number, 5000);
            // The flag is read only when ErrorNumber is "0". Any value other than "No" counts as
            // included. If either key is missing from a non-null result, the dictionary throws.
            if ((partList != null) && (partList[ERPPart.ErrorNumber] == "0"))
            {
                flag = partList[ERPPart.GSM] == "No" ? false : true;
            }
            return flag;

        }

        /// <summary>
        /// Pairs the two sequences by position up to the longer one; the shorter is padded with
        /// default values.
        /// </summary>
        public static IEnumerable<TResult> ZipAll<T1, T2, TResult>(this IEnumerable<T1> first, IEnumerable<T2> second, Func<T1, T2, TResult> resultSelector)
        {
            // Nothing runs until the result is enumerated, and both enumerators are disposed when
            // the loop ends or the caller stops early. For example, {1, 2, 3} zipped with {"a"}
            // yields (1, "a"), (2, null), (3, null).
            using (var e1 = first.GetEnumerator())
            using (var e2 = second.GetEnumerator())
            {
                bool has1 = e1.MoveNext(), has2 = e2.MoveNext();
                while (has1 || has2)
                {
                    yield return resultSelector(has1 ? e1.Current : default(T1), has2 ? e2.Current : default(T2));
                    // The && stops calling MoveNext on a sequence once it has ended.
                    has1 = has1 && e1.MoveNext();
                    has2 = has2 && e2.MoveNext();
                }
            }
        }

    }
}
