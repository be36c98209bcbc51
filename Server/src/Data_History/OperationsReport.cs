/*
 * Flattens one OperationInfo into a report record by copying values from its robot, general,
 * base-search, charge and operation-start sections. The model name is looked up in
 * DataStore.RobotModels by matching both the robot type and the model id. Missing charge durations
 * become zero.
 */
using System;

using Infra.RobotObjects;

namespace Server.Data_History
{
    /// <summary>
    /// One line of the RK history report, taken from an OperationInfo. Battery_rise_temp and
    /// Temp_decrease_during_oper are worked out by the report across operations.
    /// </summary>
    public class OperationsReport
    {
        public string Robot_serial_number;
        public string Robot_model;
        public DateTime Email_recived_date_time;
        public int Operation_id;
        public int Email_id;
        public RobotMessage Go_to_base_reason;
        public DateTime Charge_start_date_time;
        public TimeSpan Operation_duration;
        public TimeSpan Charging_duration;
        public TimeSpan Charge_suspended_duration;
        public int Max_charging_battery_temp;
        public int Max_charging_current;
        public int Battery_temp_when_operation_started;
        /// <summary>
        /// The battery temperature when the robot came back to the base and charging was detected.
        /// </summary>
        public int Go_to_base_battery_temp;
        /// <summary>
        /// The constructor leaves this field and the next one at 0, so they keep that value until
        /// code outside the constructor sets them.
        /// </summary>
        public int Battery_rise_temp;
        public int Temp_decrease_during_oper;

        public OperationsReport(OperationInfo operation_info)
        {
            Robot_serial_number = operation_info.Robot.Serial_number;
            // If no model matches both type and id, the null-conditional gives a null Robot_model
            // instead of throwing.
            Robot_model = DataStore.RobotModels.Find(model => model.RobotType == operation_info.Robot.Type && model.ModelID == operation_info.Robot.Model_id)?.Name;
            Email_recived_date_time = operation_info.General.Email_recived_date_time;
            Operation_id = operation_info.General.Operation_id;
            Email_id = operation_info.General.Email_id;
            Go_to_base_reason = operation_info.Base_search.Go_to_base_reason;
            Charge_start_date_time = operation_info.Charge.Start_date_time;
            Operation_duration = operation_info.General.Operation_duration;
            // A charge record without a duration gives TimeSpan.Zero, so the report cannot tell a
            // missing value from a zero one.
            Charging_duration = operation_info.Charge.Duration.GetValueOrDefault();
            // The same rule applies here: a missing suspended duration becomes TimeSpan.Zero.
            Charge_suspended_duration = operation_info.Charge.Suspended_duration.GetValueOrDefault();
            Max_charging_battery_temp = operation_info.Charge.Max_temperature;
            Max_charging_current = operation_info.Charge.Max_current;
            // The starting temperature is the battery's maximum temperature reading from the
            // operation-start section.
            Battery_temp_when_operation_started = operation_info.Operation_start.Battery.Max_temperaure;
            Go_to_base_battery_temp = operation_info.Charge.Charge_detect_temperature;
        }
    }
}
