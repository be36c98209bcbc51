/*
 * Fetches the operation history of one robot by serial number and turns each raw operation record
 * into a RobotOperationData whose stages are marked succeeded or failed. Execute copies the
 * caller's args into static fields, then runs five stages in a fixed order: SQL check, ERP check,
 * serial check, robot type lookup from the ERP, and data retrieval from the cloud or an RK or RT
 * reader followed by OperationDataAnalyzing. StartStage and StageEnd wrap each stage, log into
 * Result and skip stages that Result already marks as done. A stage fails by assigning
 * Result.Error, which the PropertyChanged handler turns into an exception that unwinds back to
 * Execute.
 */
using Infra;
using Infra.Dialog;
using Infra.DataHistory;
using Infra.Events;
using Infra.Exceptions;
using Infra.Global_Functions;
using Infra.RobotObjects;
using Infra.Workflows;
using Server.API;
using Server.Data_History;
using Server.Scheduler;
using Server.Workflows.WorkflowArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using DalneRel;
using JalteZa;

namespace Server.Workflows.DataHistory
{
    /// <summary>
    /// Runs the data-history steps against shared static state. Only one run can be active at a
    /// time, because a second Execute overwrites the token, args and result of the first.
    /// </summary>
    public static class DataHistoryWorkflow
    {

        #region Declarations
        /// <summary>
        /// Checked by StartStage before every stage, so a cancellation takes effect at the next
        /// stage boundary. It is copied from WorkflowArgs, whose token GetData also hands to the
        /// readers.
        /// </summary>
        private static CancellationToken CancellationToken;
        private static WorkflowInteractionEventArgs EventArgs;
        /// <summary>
        /// Source of the serial number, date range and cloud flag that the stages read. It is set
        /// once at the start of Execute.
        /// </summary>
        private static DataHistoryWorkflowArgs WorkflowArgs;
        /// <summary>
        /// The caller's result object, shared by every stage. Stages write progress, robot type,
        /// operations and Error into it, and ThrowError watches its PropertyChanged event.
        /// </summary>
        private static DataHistoryResult Result;
        #endregion


        #region MAIN

        /// <summary>
        /// Returns the same Result object it was given in the args. On failure Result.Error holds
        /// the reason, and ProcessLog holds the stage log lines.
        /// </summary>
        public static async Task<DataHistoryResult> Execute(DataHistoryWorkflowArgs workflowArgs )
        {
            // These three assignments must come first, because StartStage, WriteToLog and every
            // stage read the static fields rather than parameters.
            WorkflowArgs = workflowArgs;
            CancellationToken = WorkflowArgs.CancellationToken;
            // Result is the object inside the args, so the caller's instance receives every change
            // and Execute hands back that same reference.
            Result = WorkflowArgs.Result;

            // Stages run in a fixed order and each one aborts the run by setting Error. GetData
            // relies on Result.RobotType, which ERPGetRobotType fills in, so it must stay after
            // it.
            try
            {
                // Subscribed before any stage runs, so the first Error assignment in any stage
                // stops the whole chain.
                Result.PropertyChanged += ThrowError;
                // Scheduled jobs are paused for the whole run. The finally block resumes them on
                // success, on abort and on any exception alike.
                Scheduler.SchedulerManager.PauseAll();

                // Each call either returns normally or leaves by an exception. Setting Error
                // inside a stage throws from the setter, so the calls below it do not run for that
                // run.
                CheckDBConnection();
                CheckERPConnection();
                RobotSerialValidation();
                ERPGetRobotType();
                // Only GetData is awaited. The four checks before it run synchronously on the
                // calling thread.
                await GetData();

            }
            catch (OperationCanceledException oce)
            {
                // Reached when StartStage finds the token cancelled, or when a call made from a
                // stage throws OperationCanceledException itself.
                Logger.Log.Info("Operation Canceled - " + oce.Message);
                // Detached first, so setting the error here does not throw out of Execute.
                Result.PropertyChanged -= ThrowError;
                // ProcessAborted lets the caller tell a cancelled run apart from one that failed a
                // check.
                Result.Error = DataHistoryResult.Errors.ProcessAborted;
            }
            catch (WorkflowAbortException wae)
            {
                // Error was already set by the failing stage and ThrowError has detached itself,
                // so only a log entry is written here.
                DebugExceptionCategory.Bug(Logger.Log, "process has Failed", wae);
            }
            catch (Exception ex)
            {
                // Any other exception, such as one thrown by the Manager, ERP or reader calls,
                // ends the run here with UnknownError.
                DebugExceptionCategory.Bug(Logger.Log, "Programming Exception", ex);
                Result.PropertyChanged -= ThrowError;
                Result.Error = DataHistoryResult.Errors.UnknownError;
            }
            finally
            {
                // Runs whichever way the try ends, including after the catch blocks above have set
                // Error.
                Scheduler.SchedulerManager.ContinueAll();
            }

            // Returned on every path, so a caller must check Result.Error to detect failure
            // instead of relying on an exception.
            return Result;
        }

        /// <summary>
        /// Returns false, and the caller skips its stage, when Result already marks the stage as
        /// fulfilled. Passing in a Result with finished stages therefore resumes from the first
        /// stage that is not finished.
        /// </summary>
        private static bool StartStage(DataHistoryResult.ProcessStages stage)
        {
            // when operation is canceled, throws cancel exception
            CancellationToken.ThrowIfCancellationRequested();

            // if stage has already been fulfilled, don't re-do it
            if (Result.GetStageStatus(stage))
                return false;

            // The start line uses the enum name, while StageEnd logs the stage description, so the
            // two log lines of one stage may read differently.
            WriteToLog($"{stage} - Started.");

            // Result is told of the start before the progress dialog is published.
            Result.StartStage(stage);

            // updates the user interface
            ProcessUpdateHandler(stage.GetDescription());

            // True tells the calling stage to do its work and then call StageEnd.
            return true;
        }
        /// <summary>
        /// Marks the stage as fulfilled, so a later StartStage for it returns false.
        /// </summary>
        private static void StageEnd(DataHistoryResult.ProcessStages stage)
        {
            // Reached only when the stage did not set Error, since an Error assignment throws
            // before this call.
            WriteToLog(stage.GetDescription() + " - Finished.");
            Result.StageEnd(stage);
        }
        /// <summary>
        /// Setting Result.Error raises PropertyChanged, and this handler turns it into a
        /// WorkflowAbortException. The exception leaves through the Error setter inside the failing
        /// stage, so that stage's StageEnd and every later stage are skipped. Execute catches it
        /// without assigning Error again.
        /// </summary>
        private static void ThrowError(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //stop the workflow if there is an error
            if (e.PropertyName == "Error")
            {
                // Unsubscribe before throwing so that any later assignment to Error does not pass
                // through this handler a second time.
                Result.PropertyChanged -= ThrowError;
                // The exception leaves through the PropertyChanged raise inside the Error setter,
                // so it surfaces at the line in the stage that assigned Error.
                throw new WorkflowAbortException("ThrowError");
            }
        }

        #endregion

        #region UX
        /// <summary>
        /// Progress dialogs are published only to customer-service users, and only for a non-empty
        /// message.
        /// </summary>
        private static void ProcessUpdateHandler(string message)
        {

            // Users of other types still get the log lines, but no dialog.
            if (Manager.CheckUserTypeValidation(UserType.CustomerService) && !string.IsNullOrEmpty(message))
            {
                // The dialog carries the No and Close buttons alongside the message text.
                var args = new WorkflowUpdateEventArgs(message, DialogsUserButton.No, DialogsUserButton.Close);
                // Published on the shared workflow event aggregator, so any subscriber to
                // WorkflowUpdateEvent receives the stage description.
                EventManager.WorkflowsAggregator.GetEvent<WorkflowUpdateEvent>().Publish(args);
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Every line goes both to the log file and to Result.ProcessLog, so the caller sees the
        /// same trace.
        /// </summary>
        private static void WriteToLog(string log)
        {
            // The application log and Result.ProcessLog receive the same text, in the order of the
            // calls.
            Logger.Log.Info(log);
            Result.ProcessLog.Add(log);
        }
        #endregion

        #region Data History process

        /// <summary>
        /// Fails the run with ConnectionToDBError when the SQL server cannot be reached.
        /// </summary>
        private static void CheckDBConnection()
        {
            //update user interface & start counting time
            if (!StartStage(DataHistoryResult.ProcessStages.CheckConnectionToMOWEBSQL))
                return;

            //Check server is reachable
            if (!Manager.Check_sql_connection())
            {
                // Logged before Error is set, because the assignment below throws and nothing
                // after it in this method runs.
                WriteToLog("Data History check connection failed");
                // Aborts the run. The StageEnd call below is skipped, so this stage stays
                // unfinished in Result.
                Result.Error = DataHistoryResult.Errors.ConnectionToDBError;
            }
            // Reached only when the SQL check passed.
            StageEnd(DataHistoryResult.ProcessStages.CheckConnectionToMOWEBSQL);

        }
        /// <summary>
        /// Fails the run with ConnectionToERPError when the ERP link does not answer with a reply
        /// that validates.
        /// </summary>
        private static void CheckERPConnection()
        {
            //update user interface & start counting time
            if (!StartStage(DataHistoryResult.ProcessStages.CheckConnectionToPriority))
                return;

            // The ERP link is probed by requesting data for a fixed serial number. Success is
            // judged only by ReadAndValidate, and the returned XML is not used.
            var ret_info = PriorityAPI.Get_all_robot_data_from_priority("RC1751024068", 3000);
            // ReadAndValidate reports through its out parameter whether the reply from the request
            // above was valid.
            var xml = PriorityAPI.ReadAndValidate(ret_info, out var success);
            if (!success)
            {
                WriteToLog("ERP check connection failed");
                // Aborts the run before StageEnd, in the same way as the SQL check.
                Result.Error = DataHistoryResult.Errors.ConnectionToERPError;
            }
            StageEnd(DataHistoryResult.ProcessStages.CheckConnectionToPriority);
        }
        /// <summary>
        /// Fails the run with InvalidRobotSerial when the ERP does not accept
        /// WorkflowArgs.RobotSerialNumber.
        /// </summary>
        private static void RobotSerialValidation()
        {
            if (!StartStage(DataHistoryResult.ProcessStages.CheckRobotSerialVsERP))
                return;

            // The serial must be known to the ERP before the robot type is asked for.
            if (!Manager.Check_robot_serial_vs_priority(WorkflowArgs.RobotSerialNumber))
            {
                // The rejected serial is written into the log, so the process log shows which
                // value failed.
                WriteToLog("Invalid Robot Serial - " + WorkflowArgs.RobotSerialNumber);
                Result.Error = DataHistoryResult.Errors.InvalidRobotSerial;
            }

            // Reached only for a serial the ERP accepted, so the type lookup that follows works on
            // a known serial.
            StageEnd(DataHistoryResult.ProcessStages.CheckRobotSerialVsERP);
        }
        /// <summary>
        /// Stores the ERP's robot type in Result.RobotType and fails the run with
        /// UnsupportedRobotType for the types this workflow turns away.
        /// </summary>
        private static void ERPGetRobotType()
        {
            if (!StartStage(DataHistoryResult.ProcessStages.GetRobotType))
                return;

            // The robot type comes from the ERP by serial, not from the operation records. It
            // decides the reader GetData uses.
            Result.RobotType = Manager.Check_robot_type_vs_priority(WorkflowArgs.RobotSerialNumber);

            // True for RS, RC and RX. The RQ clause is or-ed in separately.
            if (!(Result.RobotType != RobotType.RS && Result.RobotType != RobotType.RC && Result.RobotType != RobotType.RX) || Result.RobotType == RobotType.RQ)
            {
                // Reached for RS, RC, RX and RQ. Any other type, including RK and RT, passes this
                // check.
                WriteToLog($"Unsupported Robot Type - {Result.RobotType}");
                // Result.RobotType was already assigned above, so the caller still sees the
                // rejected type after the run aborts.
                Result.Error = DataHistoryResult.Errors.UnsupportedRobotType;
            }

            // From here on Result.RobotType holds a type that passed the check, for GetData to
            // branch on.
            StageEnd(DataHistoryResult.ProcessStages.GetRobotType);
        }
        /// <summary>
        /// The cloud path reads the operations over REST for the date range. The local path
        /// analyses them per robot type, and only RK and RT have a local reader here.
        /// </summary>
        private static async Task GetData()
        {
            // A stage already fulfilled in Result skips the whole retrieval, and with it the
            // empty-data check below.
            if (!StartStage(DataHistoryResult.ProcessStages.GetOperationData))
                return;
            // The cloud flag takes precedence over robot type. With it set, the RK and RT readers
            // are not used at all.
            if (WorkflowArgs.GetDataFromCloud)
            {
                // The cloud extractor is created per call and gets its filter below rather than
                // the serial directly.
                var dhApi = new DALRONODataHistoryRestApiExtractor() ;
                // The filter is built from the serial, then narrowed to the StartDate to EndDate
                // range from the args.
                var roboInf = new HistorySearchFilter(WorkflowArgs.RobotSerialNumber);
                roboInf.FromDate = WorkflowArgs.StartDate;
                roboInf.ToDate = WorkflowArgs.EndDate;
              // The cloud records are assigned as returned, without passing through
              // OperationDataAnalyzing.
              Result.Operations =  dhApi.ReadHistoryNow(roboInf);
            }
            else
            { 
                // The reader is chosen by the type the ERP returned in ERPGetRobotType, not by
                // anything inside the operation records.
                if (Result.RobotType == RobotType.RK)
                {
                    // Get_robot_operations fills Operation_info_list, which is then analysed with
                    // the same cancellation token.
                    var dataHistoryHelper = new RkDataHistoryAPI(WorkflowArgs.RobotSerialNumber);
                    // Reads the raw records for the date range into the reader, and
                    // OperationDataAnalyzing then receives that list.
                    dataHistoryHelper.Get_robot_operations(WorkflowArgs.CancellationToken, WorkflowArgs.StartDate, WorkflowArgs.EndDate);
                    Result.Operations = await OperationDataAnalyzing(WorkflowArgs.CancellationToken, dataHistoryHelper.Operation_info_list);
                }
                else if (Result.RobotType == RobotType.RT)
                {
                    // RT uses the RT reader with its own data name and an explicit robot type.
                    var dataHistoryHelper = new RtDataHistoryAPI(WorkflowArgs.RobotSerialNumber, "OperationData_RT", RobotType.RT);
                    // Same two-step flow as the RK branch: fill Operation_info_list, then analyse
                    // it.
                    dataHistoryHelper.Get_robot_operations(WorkflowArgs.CancellationToken, WorkflowArgs.StartDate, WorkflowArgs.EndDate);
                    Result.Operations = await OperationDataAnalyzing(WorkflowArgs.CancellationToken, dataHistoryHelper.Operation_info_list);
                }
             }



            // An empty result, from either source, ends the run with NoData.
            if (Result.Operations.Count == 0)
            {
                // Logged before Error is assigned, since the assignment throws.
                WriteToLog("There is no data for this robot, getting data from cloud.");
                // With NoData the run aborts, so the GetOperationData stage stays unfinished and a
                // later call with the same Result tries retrieval again.
                Result.Error = DataHistoryResult.Errors.NoData;
            }

            // Reached only when at least one operation was found.
            StageEnd(DataHistoryResult.ProcessStages.GetOperationData);
        }

        /// <summary>
        /// Turns each raw OperationInfo into one RobotOperationData with its stage records and
        /// detected failures. A record that throws while being mapped is logged and left out, and
        /// the loop goes on with the next one. The list can therefore be shorter than the input,
        /// and it is empty for an empty input.
        /// </summary>
        public static async Task<List<RobotOperationData>> OperationDataAnalyzing(CancellationToken cancellationToken, List<OperationInfo> operations)
        {
            // Each operation that does not throw is added to this list exactly once, on whichever
            // branch ends its analysis, so the output keeps the input order.
            List<RobotOperationData> Operations = new List<RobotOperationData>();


            // Runs sequentially. Although the method is async, nothing in it is awaited.
            foreach (var operation in operations)
            {
                // The try covers one operation, so an exception in its mapping or failure analysis
                // loses only that operation.
                try
                {
                    // Checked once per operation, before any of its fields are read.
                    cancellationToken.ThrowIfCancellationRequested();
                    // Built up field by field below and added to the list only at one of the
                    // branch ends further down.
                    var operationData = new RobotOperationData();

                    #region Charge stage
                    // Four charge stages are always added in this order: Start, TechCheck, CSpot,
                    // Exit. Readers index them by position.
                    operationData.Charge = new OperationStageCharge();

                    //Charge - Start
                    var chargeStage = new ChargeStage();
                    // Stage1 of the raw charge record feeds the Start entry. Stage2, Stage3 and
                    // Stage4 feed TechCheck, CSpot and Exit in the same way.
                    chargeStage.StartDatetime = operation.Charge.Stage1.Start_date_time;
                    chargeStage.EndDatetime = operation.Charge.Stage1.End_date_time;
                    // Duration is taken from the raw stage as is, not computed from its start and
                    // end times.
                    chargeStage.Duration = operation.Charge.Stage1.Duration;
                    chargeStage.MaxTemperaure = operation.Charge.Stage1.Battery.Max_temperaure;
                    chargeStage.MinCurrent = operation.Charge.Stage1.Battery.Min_current;
                    chargeStage.MaxCurrent = operation.Charge.Stage1.Battery.Max_current;
                    chargeStage.AvgCurrent = operation.Charge.Stage1.Battery.AVG_current;
                    chargeStage.MinVoltage = operation.Charge.Stage1.Battery.Min_voltage;
                    // The battery Voltage reading is stored as the stage's end voltage.
                    chargeStage.EndBatteryVoltage = operation.Charge.Stage1.Battery.Voltage;
                    // The Start stage has no end capacity or percent data, so these fields are
                    // zeroed.
                    chargeStage.EndCapacity = 0;
                    chargeStage.EndBatteryPercent = 0;
                    chargeStage.EndBatteryWorkingPercent = 0;
                    // Added first, so it sits at index 0 of ChargeStages.
                    operationData.Charge.ChargeStages.Add(chargeStage);

                    //Charge - TechCheck
                    chargeStage = new ChargeStage();
                    // TechCheck reads Stage2, the second raw charge stage.
                    chargeStage.StartDatetime = operation.Charge.Stage2.Start_date_time;
                    chargeStage.EndDatetime = operation.Charge.Stage2.End_date_time;
                    chargeStage.Duration = operation.Charge.Stage2.Duration;
                    chargeStage.MaxTemperaure = operation.Charge.Stage2.Battery.Max_temperaure;
                    chargeStage.MinCurrent = operation.Charge.Stage2.Battery.Min_current;
                    chargeStage.MaxCurrent = operation.Charge.Stage2.Battery.Max_current;
                    chargeStage.AvgCurrent = operation.Charge.Stage2.Battery.AVG_current;
                    chargeStage.MinVoltage = operation.Charge.Stage2.Battery.Min_voltage;
                    chargeStage.EndBatteryVoltage = operation.Charge.Stage2.Battery.Voltage;
                    // From TechCheck on, capacity and both percentages are copied from the stage's
                    // own battery readings.
                    chargeStage.EndCapacity = operation.Charge.Stage2.Battery.Capacity;
                    chargeStage.EndBatteryPercent = operation.Charge.Stage2.Battery.WSOC;
                    chargeStage.EndBatteryWorkingPercent = operation.Charge.Stage2.Battery.Percent;
                    // Index 1 of ChargeStages.
                    operationData.Charge.ChargeStages.Add(chargeStage);

                    //Charge - CSpot
                    chargeStage = new ChargeStage();
                    // CSpot reads Stage3.
                    chargeStage.StartDatetime = operation.Charge.Stage3.Start_date_time;
                    chargeStage.EndDatetime = operation.Charge.Stage3.End_date_time;
                    chargeStage.Duration = operation.Charge.Stage3.Duration;
                    chargeStage.MaxTemperaure = operation.Charge.Stage3.Battery.Max_temperaure;
                    chargeStage.MinCurrent = operation.Charge.Stage3.Battery.Min_current;
                    chargeStage.MaxCurrent = operation.Charge.Stage3.Battery.Max_current;
                    chargeStage.AvgCurrent = operation.Charge.Stage3.Battery.AVG_current;
                    chargeStage.MinVoltage = operation.Charge.Stage3.Battery.Min_voltage;
                    chargeStage.EndBatteryVoltage = operation.Charge.Stage3.Battery.Voltage;
                    chargeStage.EndCapacity = operation.Charge.Stage3.Battery.Capacity;
                    chargeStage.EndBatteryPercent = operation.Charge.Stage3.Battery.WSOC;
                    chargeStage.EndBatteryWorkingPercent = operation.Charge.Stage3.Battery.Percent;
                    // Index 2 of ChargeStages.
                    operationData.Charge.ChargeStages.Add(chargeStage);

                    //Charge - Exit
                    chargeStage = new ChargeStage();
                    // Exit reads Stage4. Its min, max and average battery values are still copied
                    // even though the end readings are zeroed below.
                    chargeStage.StartDatetime = operation.Charge.Stage4.Start_date_time;
                    chargeStage.EndDatetime = operation.Charge.Stage4.End_date_time;
                    chargeStage.Duration = operation.Charge.Stage4.Duration;
                    chargeStage.MaxTemperaure = operation.Charge.Stage4.Battery.Max_temperaure;
                    chargeStage.MinCurrent = operation.Charge.Stage4.Battery.Min_current;
                    chargeStage.MaxCurrent = operation.Charge.Stage4.Battery.Max_current;
                    chargeStage.AvgCurrent = operation.Charge.Stage4.Battery.AVG_current;
                    chargeStage.MinVoltage = operation.Charge.Stage4.Battery.Min_voltage;
                    // The Exit stage carries no end battery readings, so all four fields are
                    // zeroed.
                    chargeStage.EndBatteryVoltage = 0;
                    chargeStage.EndCapacity = 0;
                    chargeStage.EndBatteryPercent = 0;
                    chargeStage.EndBatteryWorkingPercent = 0;
                    // Index 3, the last of the four entries.
                    operationData.Charge.ChargeStages.Add(chargeStage);

                    // The overall charge start comes from the record's own charge start, not from
                    // the first stage entry.
                    operationData.Charge.StartDatetime = operation.Charge.Start_date_time;
                    // The end time is set only when a duration exists. Otherwise it keeps its
                    // default.
                    if (operation.Charge.Duration.HasValue)
                    {
                        // Duration and EndDatetime are set together, so a record without a charge
                        // duration has neither.
                        operationData.Charge.Duration = operation.Charge.Duration.Value;
                        // Example: a start of 08:00 with a duration of 1:45 gives an end of 09:45.
                        operationData.Charge.EndDatetime = operation.Charge.Start_date_time + operation.Charge.Duration.Value;
                    }
                    if (operation.Charge.Battery_ready_date_time.HasValue)
                        operationData.Charge.BattaryReadyForOperationDatetime = operation.Charge.Battery_ready_date_time.Value;
                    // The raw Charging_problems value is stored here unchanged. The
                    // charging-problems block below reads the same value bit by bit.
                    operationData.Charge.ChargeProblemsCount = operation.Charge.Charging_problems;
                    // The raw battery error value is narrowed to int for this count.
                    operationData.Charge.BatteryProblemsCount = (int)operation.Charge.Battery_error;
                    // The suspended event count is always copied, and the matching duration only
                    // when present.
                    operationData.Charge.ChargeSuspendedEventsCount = operation.Charge.Suspended_events;
                    if (operation.Charge.Suspended_duration.HasValue)
                        operationData.Charge.ChargeSuspendedEventsDuration = operation.Charge.Suspended_duration.Value;
                    // Start capacity and voltage describe the battery when charging began.
                    operationData.Charge.StartCapacity = operation.Charge.Start_capacity;
                    operationData.Charge.StartVoltage = operation.Charge.Start_voltage;                 
                    operationData.Charge.MaxTemperature = operation.Charge.Max_temperature;
                    operationData.Charge.MaxCurrent = operation.Charge.Max_current;
                    // The cycle number is narrowed to int.
                    operationData.Charge.BatteryCycles = (int)operation.Charge.Battery_Cycle_Number;
                    // A fresh stop info for Charge. The charging-problems block below adds
                    // failures to it and sets its Success.
                    operationData.Charge.OperationStopInfo = new OperationStopInfo();
                    #endregion Charge stage

                    #region Depart stage
                    // Depart gets its own stage object, and its stop info is created a few lines
                    // down.
                    operationData.Depart = new OperationStageDepart();

                    // Depart spans from the operation start to the mowing start, so its two ends
                    // come from different raw sections.
                    operationData.Depart.StartDatetime = operation.General.Operation_start_date_time;
                    // The depart end is the raw mowing start, the same instant that starts the
                    // Mowing stage below.
                    operationData.Depart.EndDatetime = operation.Scan.Mowing_start_date_time;
                    // This can be negative or odd if the mowing start is missing, because it
                    // subtracts raw timestamps.
                    operationData.Depart.Duration = operationData.Depart.EndDatetime - operationData.Depart.StartDatetime;

                    // GetHashCode on an enum gives its underlying value, which is then cast to the
                    // matching Infra enum.
                    operationData.Depart.DepartMode = (Infra.DataHistory.GlobalVariables.DepartMode)operation.Operation_start.Start_mode.GetHashCode();
                    // Filled later by the no-depart loop in the success branch.
                    operationData.Depart.OperationStopInfo = new OperationStopInfo();
                    #endregion Depart stage

                    #region GoToZone stage
                    // GoToZone is written to without being created in this method, so it relies on
                    // the instance that the new RobotOperationData already holds. The same holds
                    // for OperationFailures below.
                    operationData.GoToZone.ActiveZone = (Zones)operation.Robot.Zone_settings.Active_zone.GetHashCode();
                    // Measured from the depart start to the mowing start, the same span as
                    // Depart.Duration.
                    operationData.GoToZone.Duration = operation.Scan.Mowing_start_date_time - operationData.Depart.StartDatetime;
                    #endregion GoToZone stage

                    #region Mowing stage
                    operationData.Mowing = new OperationStageMowing();
                    // The mode stays None unless an edge run with a non-zero mowing time is
                    // present.
                    operationData.Mowing.Mode = Infra.DataHistory.GlobalVariables.MowingMode.None;

                    // The mowing start is set even without a duration. The success branch later
                    // compares it to DateTime.MinValue to tell whether mowing started.
                    operationData.Mowing.StartDatetime = operation.Scan.Mowing_start_date_time;
                    if (operation.Scan.Mowing_duration.HasValue)
                    {
                        // Duration and EndDatetime are set together, and without a mowing duration
                        // both keep their defaults.
                        operationData.Mowing.Duration = operation.Scan.Mowing_duration.Value;
                        // Example: a start of 10:15 with 2:00 of mowing gives an end of 12:15.
                        operationData.Mowing.EndDatetime = operationData.Mowing.StartDatetime + operationData.Mowing.Duration;
                    }

                    // Quarters are copied whether or not an edge run happened.
                    operationData.Mowing.Edge.Quarters = operation.Edge.Quarters;
                    // A zero edge mowing time means no edge run, so the edge duration and distance
                    // are left unset.
                    if (operation.Edge.Mowing_duration.TotalSeconds != 0)
                    {
                        // An edge run overrides the None mode set above.
                        operationData.Mowing.Mode = Infra.DataHistory.GlobalVariables.MowingMode.EdgeRun;
                        // Duration, distance and mowing time of the edge run are copied only
                        // inside this branch.
                        operationData.Mowing.Edge.Duration = operation.Edge.Duration;
                        operationData.Mowing.Edge.Distance = operation.Edge.Distance;
                        operationData.Mowing.Edge.MowingDuration = operation.Edge.Mowing_duration;
                    }
                    // The sub-zone travel time comes from the raw Depart section but is stored on
                    // the Mowing stage.
                    operationData.Mowing.GoToSubZoneDuration = operation.Depart.Go_to_subzone_duration;
                    // Receives edge end failures and, in the success branch, stop-reason failures
                    // attributed to Mow.
                    operationData.Mowing.OperationStopInfo = new OperationStopInfo();
                    #endregion Mowing stage

                    #region GoToBase stage
                    // Each GoToBase field below is set only when the matching nullable source has
                    // a value. Otherwise it keeps the new object's default.
                    operationData.GoToBase = new OperationStageGoToBase();
                    if(operation.Base_search.Start_date_time.HasValue)
                    operationData.GoToBase.StartDatetime = operation.Base_search.Start_date_time.Value;
                    if (operation.Base_search.Duration.HasValue)
                    operationData.GoToBase.Duration = operation.Base_search.Duration.Value;
                    // The end time is only built when a start exists. Duration defaults to zero
                    // when it is missing.
                    if (operation.Base_search.Start_date_time.HasValue && operation.Base_search.Start_date_time.HasValue)
                        operationData.GoToBase.EndDatetime = operationData.GoToBase.StartDatetime + operationData.GoToBase.Duration;

                    operationData.GoToBase.NearWireFollow = new NearWireFollow();
                    // Near-wire distance and track number are copied even when no near-wire
                    // following took place.
                    operationData.GoToBase.NearWireFollow.Distance = operation.Base_search.Near_wire_following_distance;
                    operationData.GoToBase.NearWireFollow.TrackNumber = operation.Base_search.Near_wire_following_track_number;

                    // NearWirePerformed chooses between near-wire following and wire search as the
                    // return mode.
                    operationData.GoToBase.GoToBaseMode = operation.Base_search.NearWirePerformed
                        ? Infra.DataHistory.GlobalVariables.GoToBaseMode.NearWrieFollowing
                        : Infra.DataHistory.GlobalVariables.GoToBaseMode.WireSearch;

                    // Reach-wire time and on-wire time are set only when the source has a to-wire
                    // duration.
                    if (operation.Base_search.To_wire_duration.HasValue)
                    {
                        // The time to reach the wire is kept even without a start time. Only the
                        // on-wire remainder needs the start.
                        operationData.GoToBase.ReachWireDuration = operation.Base_search.To_wire_duration.Value;
                        // On-wire time is what remains of the base search after reaching the wire.
                        // Example: 10 min total minus 3 min to the wire gives 7 min.
                        if (operation.Base_search.Start_date_time.HasValue)
                            operationData.GoToBase.OnWireDuration = operationData.GoToBase.Duration - operationData.GoToBase.ReachWireDuration;
                    }
                    // Receives near-wire end failures and, in the success branch, stop-reason
                    // failures attributed to Base.
                    operationData.GoToBase.OperationStopInfo = new OperationStopInfo();
                    #endregion GoToBase stage

                    #region OperationData
                    // The general block is rebuilt for each record. The robot type derived here
                    // drives every message lookup that follows.
                    operationData.OperationData = new Infra.DataHistory.General();
                    // GetHashCode on the source enum gives its underlying number. That number
                    // becomes the ID and, cast back, the Infra RobotType.
                    operationData.OperationData.RobotTypeID = operation.Robot.Type.GetHashCode();
                    // Derived from the record itself, so it may differ from Result.RobotType. All
                    // message lookups below use this value.
                    operationData.OperationData.RobotType = (RobotType)operationData.OperationData.RobotTypeID;
                    operationData.OperationData.RobotSerial = operation.Robot.Serial_number;
                    // Model ID and brand ID are copied as numbers. The model ID also drives the
                    // model lookup just below.
                    operationData.OperationData.RobotModelID = operation.Robot.Model_id;
                    operationData.OperationData.OperationCycle = operation.General.Operation_cycle;
                    // Model ID 0 leaves RobotModel unset. Find returns null when no model matches.
                    if (operationData.OperationData.RobotModelID != 0)
                        operationData.OperationData.RobotModel = DataStore.RobotModels.Find(model =>
                                        model.RobotType == operationData.OperationData.RobotType && model.ModelID == operationData.OperationData.RobotModelID);
                    operationData.OperationData.RobotBrandID = operation.Robot.Brand_id;
                    // The main and test parts of the controller and monitor versions go to the
                    // major and minor fields respectively.
                    operationData.OperationData.RobotMajorSWVersion = operation.Robot.Controller_sw_version_main;
                    operationData.OperationData.RobotMinorSWVersion = operation.Robot.Controller_sw_version_test;
                    operationData.OperationData.MonitorMajorSWVersion = operation.Robot.Monitor_sw_version_main;
                    operationData.OperationData.MonitorMinorSWVersion = operation.Robot.Monitor_sw_version_test;
                    // UI and BLE software versions and the mainboard version are copied without
                    // conversion.
                    operationData.OperationData.UISWVersion = operation.Robot.UI_sw_version;
                    operationData.OperationData.BLESWVersion = operation.Robot.BLE_sw_version;
                    operationData.OperationData.HardwareVersion = operation.Robot.Mainboard_version;
                    // Total work time is stored twice, here and in TotalWorkTime below, from the
                    // same source field.
                    operationData.OperationData.RobotTotalWorkTime = operation.Robot.Robot_total_work_time;
                    operationData.OperationData.LastSWUpdate = operation.Robot.Last_software_update;
                    // The operation ID is narrowed to int.
                    operationData.OperationData.OperationID = (int)operation.General.Operation_id;
                    // The Email_ source fields fill the message ID, receive date and retry count.
                    operationData.OperationData.MessageID = operation.General.Email_id;
                    operationData.OperationData.EmailReceiveDate = operation.General.Email_recived_date_time;
                    operationData.OperationData.MessageRetries = operation.General.Email_retry_number;
                    // Start, end and duration of the whole operation, as distinct from the
                    // per-stage times above.
                    operationData.OperationData.StartDatetime = operation.General.Operation_start_date_time;
                    operationData.OperationData.EndDatetime = operation.General.Operation_end_date_time;
                    // The operation duration is copied from the record, not computed from start
                    // and end.
                    operationData.OperationData.Duration = operation.General.Operation_duration;
                    operationData.OperationData.TotalWorkTime = operation.Robot.Robot_total_work_time;
                    // The three setting flags are copied as they are.
                    operationData.OperationData.AudioEnable = operation.Robot.Settings.Audio_Enable;
                    operationData.OperationData.ChildLockEnable = operation.Robot.Settings.Child_lock_enable;
                    operationData.OperationData.AntiTheftEnable = operation.Robot.Settings.Anti_theft_enable;
                    // The anti-theft code is stored as text through ToString.
                    operationData.OperationData.AntiTheftCode = operation.Robot.Settings.Anti_theft_code.ToString();
                    // SD card errors come from the settings section of the record.
                    operationData.OperationData.SDCardErrorsCount = operation.Robot.Settings.SD_Card_Errors;
                    // Each subsystem object below is created fresh and then filled from its
                    // matching raw section.
                    operationData.OperationData.MowingSystem = new MowingSystem();
                    // Deck height and the mowing driver and overheat counts come from the Mow
                    // section.
                    operationData.OperationData.MowingSystem.MowingDeckHeight = operation.Mow.Deck_height;
                    operationData.OperationData.MowingSystem.DriverProblemsEventCount = operation.Mow.Driver_problem_events;
                    operationData.OperationData.MowingSystem.OverheatEventCount = operation.Mow.Over_heat_event;
                    // The both-directions setting lives in the robot settings but is stored on the
                    // mowing system.
                    operationData.OperationData.MowingSystem.BothDirections = operation.Robot.Settings.Both_Directions;
                    operationData.OperationData.MowingSystem.LeftMotor = new RobotMotor();
                    // All four motor objects, two for mowing and two for driving, are marked
                    // enabled whatever the record holds.
                    operationData.OperationData.MowingSystem.LeftMotor.Enable = true;
                    // The left and right mowing motors take the same five values, each from its
                    // own raw side.
                    operationData.OperationData.MowingSystem.LeftMotor.MaxTemperature = operation.Mow.Left.Max_temperature;
                    operationData.OperationData.MowingSystem.LeftMotor.AVGTemperature = operation.Mow.Left.AVG_temperature;
                    operationData.OperationData.MowingSystem.LeftMotor.OvercurrentEventsCount = operation.Mow.Left.Over_current_event;
                    operationData.OperationData.MowingSystem.LeftMotor.AVGCurrent = operation.Mow.Left.AVG_current;
                    operationData.OperationData.MowingSystem.LeftMotor.AVGSpeed = operation.Mow.Left.AVG_speed;
                    operationData.OperationData.MowingSystem.RightMotor = new RobotMotor();
                    operationData.OperationData.MowingSystem.RightMotor.MaxTemperature = operation.Mow.Right.Max_temperature;
                    operationData.OperationData.MowingSystem.RightMotor.AVGTemperature = operation.Mow.Right.AVG_temperature;
                    operationData.OperationData.MowingSystem.RightMotor.OvercurrentEventsCount = operation.Mow.Right.Over_current_event;
                    operationData.OperationData.MowingSystem.RightMotor.AVGCurrent = operation.Mow.Right.AVG_current;
                    operationData.OperationData.MowingSystem.RightMotor.AVGSpeed = operation.Mow.Right.AVG_speed;
                    operationData.OperationData.MowingSystem.RightMotor.Enable = true;
                    operationData.OperationData.TiltSystem = new TiltSystem();
                    // Average angles and the slope, tilt and lift event counts form the tilt
                    // system.
                    operationData.OperationData.TiltSystem.VerticalAngle = operation.Tilt.Vertical_angle_avg;
                    operationData.OperationData.TiltSystem.HorizontalAngle = operation.Tilt.Horizontal_angle_avg;
                    operationData.OperationData.TiltSystem.SlopeEventCount = operation.Tilt.Slope_events;
                    operationData.OperationData.TiltSystem.TiltEventCount = operation.Tilt.Tilt_events;
                    operationData.OperationData.TiltSystem.LiftEventCount = operation.Tilt.Lift_events;
                    operationData.OperationData.WireSystem = new WireSystem();
                    // The wire signal type comes from the robot settings, and the no-signal count
                    // from the Wire section.
                    operationData.OperationData.WireSystem.SignalType = operation.Robot.Settings.Signal_type;
                    operationData.OperationData.WireSystem.NoWireEventCount = operation.Wire.No_signal_events;
                    operationData.OperationData.CasterWheelSystem = new CasterWheelSystem();
                    operationData.OperationData.CasterWheelSystem.SlippageEventsCount = operation.Front_wheel.Slippage_events;
                    operationData.OperationData.CasterWheelSystem.CFPEvents = operation.Front_wheel.CFP_Events;
                    // The front-wheel CFP event time is taken from its TimeSpan form.
                    operationData.OperationData.CasterWheelSystem.CFPEventsDuration = operation.Front_wheel.CFP_Time_of_Events_TimeSpan;
                    operationData.OperationData.DrivingSystem = new DrivingSystem();
                    // Driver problems and overcurrent speed events come from the Drive section.
                    // The two drive motors below repeat the mowing motor fields.
                    operationData.OperationData.DrivingSystem.DriverProblemsEventCount = operation.Drive.Driver_problem_events;
                    operationData.OperationData.DrivingSystem.SpeedEventCount = operation.Drive.Overcurrent_speed_events;
                    operationData.OperationData.DrivingSystem.LeftMotor = new RobotMotor();
                    operationData.OperationData.DrivingSystem.LeftMotor.Enable = true;
                    operationData.OperationData.DrivingSystem.LeftMotor.MaxTemperature = operation.Drive.Left.Max_temperature;
                    operationData.OperationData.DrivingSystem.LeftMotor.AVGTemperature = operation.Drive.Left.AVG_temperature;
                    operationData.OperationData.DrivingSystem.LeftMotor.OvercurrentEventsCount = operation.Drive.Left.Over_current_event;
                    operationData.OperationData.DrivingSystem.LeftMotor.AVGCurrent = operation.Drive.Left.AVG_current;
                    operationData.OperationData.DrivingSystem.LeftMotor.AVGSpeed = operation.Drive.Left.AVG_speed;
                    operationData.OperationData.DrivingSystem.RightMotor = new RobotMotor();
                    operationData.OperationData.DrivingSystem.RightMotor.Enable = true;
                    operationData.OperationData.DrivingSystem.RightMotor.MaxTemperature = operation.Drive.Right.Max_temperature;
                    operationData.OperationData.DrivingSystem.RightMotor.AVGTemperature = operation.Drive.Right.AVG_temperature;
                    operationData.OperationData.DrivingSystem.RightMotor.OvercurrentEventsCount = operation.Drive.Right.Over_current_event;
                    operationData.OperationData.DrivingSystem.RightMotor.AVGCurrent = operation.Drive.Right.AVG_current;
                    operationData.OperationData.DrivingSystem.RightMotor.AVGSpeed = operation.Drive.Right.AVG_speed;
                    operationData.OperationData.BumperSystem = new BumperSystem();
                    // The rear bumper flag and four bumper event counts (total, forward, side and
                    // backward) are copied as given.
                    operationData.OperationData.BumperSystem.RearBumperEnable = operation.Bumper.Rear_enable;
                    operationData.OperationData.BumperSystem.BumperEventsCount = operation.Bumper.Events;
                    operationData.OperationData.BumperSystem.ForwardEventsCount = operation.Bumper.Events_In_Forward;
                    operationData.OperationData.BumperSystem.SideEventsCount = operation.Bumper.Side_Events;
                    operationData.OperationData.BumperSystem.BackwardEventsCount = operation.Bumper.Events_in_Backwards;
                    operationData.OperationData.BatterySystem = new BatterySystem();
                    // Three battery snapshots follow, all with the same fields: at operation
                    // start, during base search and at operation end.
                    operationData.OperationData.BatterySystem.OperationStart = new RobotBattery();
                    operationData.OperationData.BatterySystem.OperationStart.Voltage = operation.Operation_start.Battery.Voltage;
                    operationData.OperationData.BatterySystem.OperationStart.Capacity = operation.Operation_start.Battery.Capacity;
                    // In each of the three snapshots, Capacity_calc feeds WorkingCapacity and WSOC
                    // feeds WorkingPercent.
                    operationData.OperationData.BatterySystem.OperationStart.WorkingCapacity = operation.Operation_start.Battery.Capacity_calc;
                    operationData.OperationData.BatterySystem.OperationStart.Percent = operation.Operation_start.Battery.Percent;
                    operationData.OperationData.BatterySystem.OperationStart.WorkingPercent = operation.Operation_start.Battery.WSOC;
                    operationData.OperationData.BatterySystem.OperationStart.CellVoltDiff = operation.Operation_start.Battery.Cells_max_diffrence;

                    operationData.OperationData.BatterySystem.SearchingBase = new RobotBattery();
                    operationData.OperationData.BatterySystem.SearchingBase.Voltage = operation.Base_search.Battery.Voltage;
                    operationData.OperationData.BatterySystem.SearchingBase.Capacity = operation.Base_search.Battery.Capacity;
                    operationData.OperationData.BatterySystem.SearchingBase.WorkingCapacity = operation.Base_search.Battery.Capacity_calc;
                    operationData.OperationData.BatterySystem.SearchingBase.Percent = operation.Base_search.Battery.Percent;
                    operationData.OperationData.BatterySystem.SearchingBase.WorkingPercent = operation.Base_search.Battery.WSOC;
                    operationData.OperationData.BatterySystem.SearchingBase.CellVoltDiff = operation.Base_search.Battery.Cells_max_diffrence;

                    operationData.OperationData.BatterySystem.OperationEnd = new RobotBattery();
                    operationData.OperationData.BatterySystem.OperationEnd.Voltage = operation.Operation_end.Battery.Voltage;
                    operationData.OperationData.BatterySystem.OperationEnd.Capacity = operation.Operation_end.Battery.Capacity;
                    operationData.OperationData.BatterySystem.OperationEnd.WorkingCapacity = operation.Operation_end.Battery.Capacity_calc;
                    operationData.OperationData.BatterySystem.OperationEnd.Percent = operation.Operation_end.Battery.Percent;
                    operationData.OperationData.BatterySystem.OperationEnd.WorkingPercent = operation.Operation_end.Battery.WSOC;
                    operationData.OperationData.BatterySystem.OperationEnd.CellVoltDiff = operation.Operation_end.Battery.Cells_max_diffrence;
                    operationData.OperationData.GSMModule = new GSMModule();
                    // The module type number is cast directly to GSMType.
                    operationData.OperationData.GSMModule.Type = (GSMType)operation.Robot.Settings.GSM_Module_Type;
                    // RSSI level and SIM card ID are copied as given.
                    operationData.OperationData.GSMModule.RSSI = operation.Robot.Settings.GSM_RSSI_Level;
                    operationData.OperationData.GSMModule.SimID = operation.Robot.Settings.GSM_Sim_Card_ID;
                    operationData.OperationData.Scheduler = new RobotScheduler();
                    // Only the exact text "On" enables the scheduler.
                    operationData.OperationData.Scheduler.Enable = operation.Robot.Settings.Schedule_on_off == "On" ? true : false;
                    // The source schedule array starts at a different day than ActiveDays. Source
                    // index 1 goes to slot 0, and so on, and source index 0 wraps around to slot
                    // 6.
                    operationData.OperationData.Scheduler.ActiveDays[0] = operation.Robot.Program_settings.Program_enable[1];
                    operationData.OperationData.Scheduler.ActiveDays[1] = operation.Robot.Program_settings.Program_enable[2];
                    operationData.OperationData.Scheduler.ActiveDays[2] = operation.Robot.Program_settings.Program_enable[3];
                    operationData.OperationData.Scheduler.ActiveDays[3] = operation.Robot.Program_settings.Program_enable[4];
                    operationData.OperationData.Scheduler.ActiveDays[4] = operation.Robot.Program_settings.Program_enable[5];
                    operationData.OperationData.Scheduler.ActiveDays[5] = operation.Robot.Program_settings.Program_enable[6];
                    operationData.OperationData.Scheduler.ActiveDays[6] = operation.Robot.Program_settings.Program_enable[0];
                    // The two inactive-hours windows of the source become slots 0 and 1 of
                    // ActiveHours. A missing from or to time leaves that bound at its default.
                    operationData.OperationData.Scheduler.ActiveHours = new List<ScheduleTimeSlot>();
                    // First slot, from the first inactive-hours window.
                    var scheduleTimeSlot = new ScheduleTimeSlot();
                    scheduleTimeSlot.Enable = operation.Robot.Program_settings.Inactive_hours_1_enable;
                    if (operation.Robot.Program_settings.Inactive_hours_1_from.HasValue) scheduleTimeSlot.StartTime = operation.Robot.Program_settings.Inactive_hours_1_from.Value;
                    if (operation.Robot.Program_settings.Inactive_hours_1_to.HasValue) scheduleTimeSlot.EndTime = operation.Robot.Program_settings.Inactive_hours_1_to.Value;
                    operationData.OperationData.Scheduler.ActiveHours.Add(scheduleTimeSlot);
                    // Second slot, from the second window.
                    scheduleTimeSlot = new ScheduleTimeSlot();
                    scheduleTimeSlot.Enable = operation.Robot.Program_settings.Inactive_hours_2_enable;
                    if (operation.Robot.Program_settings.Inactive_hours_2_from.HasValue) scheduleTimeSlot.StartTime = operation.Robot.Program_settings.Inactive_hours_2_from.Value;
                    if (operation.Robot.Program_settings.Inactive_hours_2_to.HasValue) scheduleTimeSlot.EndTime = operation.Robot.Program_settings.Inactive_hours_2_to.Value;
                    operationData.OperationData.Scheduler.ActiveHours.Add(scheduleTimeSlot);
                    // Required and performed daily cycles come from the day result of the program
                    // settings.
                    operationData.OperationData.Scheduler.RequiredDailyCycle = operation.Robot.Program_settings.Day_result.Required;
                    operationData.OperationData.Scheduler.PerformedDailyCycle = operation.Robot.Program_settings.Day_result.Performed;
                    // Starts empty. Only RT and RK records add zone entries, so any other type
                    // ends with an empty list.
                    operationData.OperationData.ZonesSettings = new List<ZoneSettings>();

                    // RT records get three zone entries that carry only the zone and its entry
                    // distance. The main zone's entry point is always 0.
                    if (operationData.OperationData.RobotType == RobotType.RT)
                    {
                        //zone0
                        var zone = new ZoneSettings();
                        // The main zone entry. For RT no program, area or mowing hours are copied.
                        zone.Zone = Zones.Zone1;
                        zone.EntryPoint = 0;

                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone1
                        zone = new ZoneSettings();
                        // Subzone1 for RT.
                        zone.Zone = Zones.Subzone1;
                        // The two subzone entry points come from dedicated distance fields rather
                        // than from an array.
                        zone.EntryPoint = operation.Robot.Zone_settings.Entry_one_distance;

                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone2
                        zone = new ZoneSettings();
                        zone.Zone = Zones.Subzone2;
                        zone.EntryPoint = operation.Robot.Zone_settings.Entry_two_distance;

                        operationData.OperationData.ZonesSettings.Add(zone);
                    }
                    else if(operationData.OperationData.RobotType == RobotType.RK)
                    {
                        //zone0
                        var zone = new ZoneSettings();
                        // RK gets seven entries: Zone1 to Zone3 from indices 0 to 2, and Subzone1
                        // to Subzone4 from indices 3 to 6 of each per-zone array.
                        zone.Zone = Zones.Zone1;
                        zone.ProgramEnable = operation.Robot.Zone_settings.Program_enable[0];
                        // If the text does not parse, Area keeps its default value.
                        if (int.TryParse(operation.Robot.Zone_settings.Zones_area[0], out var area))
                            zone.Area = area;
                        // Zone1 uses its own edge flag at index 0, which the subzone entries below
                        // reuse.
                        zone.EdgeEnable = operation.Robot.Zone_settings.Edge_enable[0];
                        // Full zones have no entry distance.
                        zone.EntryPoint = 0;
                        // Required and actual mowing hours are copied as given. MowingPercent
                        // below is set only when the completed value exists.
                        zone.RequiredMowingHours = operation.Robot.Zone_settings.Mowing_hour_required[0];
                        zone.PerformedMowingHours = operation.Robot.Zone_settings.Mowing_hour_actual[0];
                        if(operation.Robot.Zone_settings.Mowing_hour_completed[0].HasValue)
                        zone.MowingPercent = operation.Robot.Zone_settings.Mowing_hour_completed[0].Value;
                        // Intensity is a percentage, used in the daily requirement just below.
                        zone.Intensity = operation.Robot.Zone_settings.Zones_intansity[0];
                        // The daily requirement before intensity is applied.
                        zone.RequiredMowingHoursDaily = operation.Robot.Zone_settings.Mowing_hour_required_daily[0];
                        // Daily requirement raised by the intensity percentage. Example: 2 h daily
                        // at intensity 50 gives 7200 + 3600 = 10800 s, which is 3 h. The int cast
                        // drops fractional seconds.
                        var reqMowSeconds = zone.RequiredMowingHoursDaily.TotalSeconds + (zone.RequiredMowingHoursDaily.TotalSeconds * (zone.Intensity / 100.0));
                        // Passing all the seconds as the third argument of TimeSpan(0, 0, s) is
                        // enough, since the constructor carries the excess into minutes and hours.
                        zone.RequiredMowingHoursIntensityDaily = new TimeSpan(0, 0, (int)reqMowSeconds);
                        zone.IslandsEnable = operation.Robot.Zone_settings.Islands_enable[0];
                        // A null max distance leaves NearWireFollowMaxTrack at its default.
                        if(operation.Robot.Zone_settings.Near_wire_follow_max_distance[0]!= null)
                        zone.NearWireFollowMaxTrack = operation.Robot.Zone_settings.Near_wire_follow_max_distance[0].Value;

                        // Zone1 is the first entry of the list, so list position follows zone
                        // order.
                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone1
                        zone = new ZoneSettings();
                        // Same steps as Zone1, reading index 1 of every per-zone array.
                        zone.Zone = Zones.Zone2;
                        zone.ProgramEnable = operation.Robot.Zone_settings.Program_enable[1];
                        if (int.TryParse(operation.Robot.Zone_settings.Zones_area[1], out area))
                            zone.Area = area;
                        zone.EdgeEnable = operation.Robot.Zone_settings.Edge_enable[1];
                        zone.EntryPoint = 0;
                        zone.RequiredMowingHours = operation.Robot.Zone_settings.Mowing_hour_required[1];
                        zone.PerformedMowingHours = operation.Robot.Zone_settings.Mowing_hour_actual[1];
                        if (operation.Robot.Zone_settings.Mowing_hour_completed[1].HasValue)
                        zone.MowingPercent = operation.Robot.Zone_settings.Mowing_hour_completed[1].Value;
                        zone.Intensity = operation.Robot.Zone_settings.Zones_intansity[1];
                        zone.RequiredMowingHoursDaily = operation.Robot.Zone_settings.Mowing_hour_required_daily[1];
                        reqMowSeconds = zone.RequiredMowingHoursDaily.TotalSeconds + (zone.RequiredMowingHoursDaily.TotalSeconds * (zone.Intensity / 100.0));
                        zone.RequiredMowingHoursIntensityDaily = new TimeSpan(0, 0, (int)reqMowSeconds);
                        zone.IslandsEnable = operation.Robot.Zone_settings.Islands_enable[1];
                        if (operation.Robot.Zone_settings.Near_wire_follow_max_distance[1] != null)
                            zone.NearWireFollowMaxTrack = operation.Robot.Zone_settings.Near_wire_follow_max_distance[1].Value;

                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone2
                        zone = new ZoneSettings();
                        // Same steps again with index 2. This is the last full zone with its own
                        // edge flag.
                        zone.Zone = Zones.Zone3;
                        zone.ProgramEnable = operation.Robot.Zone_settings.Program_enable[2];
                        if (int.TryParse(operation.Robot.Zone_settings.Zones_area[2], out area))
                            zone.Area = area;
                        zone.EdgeEnable = operation.Robot.Zone_settings.Edge_enable[2];
                        zone.EntryPoint = 0;
                        zone.RequiredMowingHours = operation.Robot.Zone_settings.Mowing_hour_required[2];
                        zone.PerformedMowingHours = operation.Robot.Zone_settings.Mowing_hour_actual[2];
                        if (operation.Robot.Zone_settings.Mowing_hour_completed[2].HasValue)
                        zone.MowingPercent = operation.Robot.Zone_settings.Mowing_hour_completed[2].Value;
                        zone.Intensity = operation.Robot.Zone_settings.Zones_intansity[2];
                        zone.RequiredMowingHoursDaily = operation.Robot.Zone_settings.Mowing_hour_required_daily[2];
                        reqMowSeconds = zone.RequiredMowingHoursDaily.TotalSeconds + (zone.RequiredMowingHoursDaily.TotalSeconds * (zone.Intensity / 100.0));
                        zone.RequiredMowingHoursIntensityDaily = new TimeSpan(0, 0, (int)reqMowSeconds);
                        zone.IslandsEnable = operation.Robot.Zone_settings.Islands_enable[2];
                        if (operation.Robot.Zone_settings.Near_wire_follow_max_distance[2]!=null)
                        zone.NearWireFollowMaxTrack = operation.Robot.Zone_settings.Near_wire_follow_max_distance[2].Value;

                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone3
                        zone = new ZoneSettings();
                        // First subzone, reading index 3. From here on, EntryPoint comes from
                        // Subzone_distance when that is present.
                        zone.Zone = Zones.Subzone1;
                        zone.ProgramEnable = operation.Robot.Zone_settings.Program_enable[3];
                        if (int.TryParse(operation.Robot.Zone_settings.Zones_area[3], out area))
                            zone.Area = area;
                        // Subzone entries take the edge flag of the first zone, index 0, rather
                        // than their own index.
                        zone.EdgeEnable = operation.Robot.Zone_settings.Edge_enable[0];
                        // Only subzones have an entry distance. The zones above fix EntryPoint at
                        // 0.
                        if (operation.Robot.Zone_settings.Subzone_distance[3] != null)
                            zone.EntryPoint = operation.Robot.Zone_settings.Subzone_distance[3].Value;
                        // Mowing hours and the remaining fields follow the same steps as the full
                        // zones.
                        zone.RequiredMowingHours = operation.Robot.Zone_settings.Mowing_hour_required[3];
                        zone.PerformedMowingHours = operation.Robot.Zone_settings.Mowing_hour_actual[3];
                        if (operation.Robot.Zone_settings.Mowing_hour_completed[3].HasValue)
                            zone.MowingPercent = operation.Robot.Zone_settings.Mowing_hour_completed[3].Value;
                        zone.Intensity = operation.Robot.Zone_settings.Zones_intansity[3];
                        zone.RequiredMowingHoursDaily = operation.Robot.Zone_settings.Mowing_hour_required_daily[3];
                        reqMowSeconds = zone.RequiredMowingHoursDaily.TotalSeconds + (zone.RequiredMowingHoursDaily.TotalSeconds * (zone.Intensity / 100.0));
                        zone.RequiredMowingHoursIntensityDaily = new TimeSpan(0, 0, (int)reqMowSeconds);
                        zone.IslandsEnable = operation.Robot.Zone_settings.Islands_enable[3];
                        if (operation.Robot.Zone_settings.Near_wire_follow_max_distance[3] != null)
                        zone.NearWireFollowMaxTrack = operation.Robot.Zone_settings.Near_wire_follow_max_distance[3].Value;

                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone4
                        zone = new ZoneSettings();
                        // Subzone2 repeats the Subzone1 steps with index 4.
                        zone.Zone = Zones.Subzone2;
                        zone.ProgramEnable = operation.Robot.Zone_settings.Program_enable[4];
                        if (int.TryParse(operation.Robot.Zone_settings.Zones_area[4], out area))
                            zone.Area = area;
                        zone.EdgeEnable = operation.Robot.Zone_settings.Edge_enable[0];
                        if (operation.Robot.Zone_settings.Subzone_distance[4] != null)
                            zone.EntryPoint = operation.Robot.Zone_settings.Subzone_distance[4].Value;
                        zone.RequiredMowingHours = operation.Robot.Zone_settings.Mowing_hour_required[4];
                        zone.PerformedMowingHours = operation.Robot.Zone_settings.Mowing_hour_actual[4];
                        if (operation.Robot.Zone_settings.Mowing_hour_completed[4].HasValue)
                            zone.MowingPercent = operation.Robot.Zone_settings.Mowing_hour_completed[4].Value;
                        zone.Intensity = operation.Robot.Zone_settings.Zones_intansity[4];
                        zone.RequiredMowingHoursDaily = operation.Robot.Zone_settings.Mowing_hour_required_daily[4];
                        reqMowSeconds = zone.RequiredMowingHoursDaily.TotalSeconds + (zone.RequiredMowingHoursDaily.TotalSeconds * (zone.Intensity / 100.0));
                        zone.RequiredMowingHoursIntensityDaily = new TimeSpan(0, 0, (int)reqMowSeconds);
                        zone.IslandsEnable = operation.Robot.Zone_settings.Islands_enable[4];
                        if (operation.Robot.Zone_settings.Near_wire_follow_max_distance[4] != null)
                        zone.NearWireFollowMaxTrack = operation.Robot.Zone_settings.Near_wire_follow_max_distance[4].Value;

                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone5
                        zone = new ZoneSettings();
                        // Subzone3 repeats them with index 5.
                        zone.Zone = Zones.Subzone3;
                        zone.ProgramEnable = operation.Robot.Zone_settings.Program_enable[5];
                        if (int.TryParse(operation.Robot.Zone_settings.Zones_area[5], out area))
                            zone.Area = area;
                        zone.EdgeEnable = operation.Robot.Zone_settings.Edge_enable[0];
                        if (operation.Robot.Zone_settings.Subzone_distance[5] != null)
                            zone.EntryPoint = operation.Robot.Zone_settings.Subzone_distance[5].Value;
                        zone.RequiredMowingHours = operation.Robot.Zone_settings.Mowing_hour_required[5];
                        zone.PerformedMowingHours = operation.Robot.Zone_settings.Mowing_hour_actual[5];
                        if (operation.Robot.Zone_settings.Mowing_hour_completed[5].HasValue)
                            zone.MowingPercent = operation.Robot.Zone_settings.Mowing_hour_completed[5].Value;
                        zone.Intensity = operation.Robot.Zone_settings.Zones_intansity[5];
                        zone.RequiredMowingHoursDaily = operation.Robot.Zone_settings.Mowing_hour_required_daily[5];
                        reqMowSeconds = zone.RequiredMowingHoursDaily.TotalSeconds + (zone.RequiredMowingHoursDaily.TotalSeconds * (zone.Intensity / 100.0));
                        zone.RequiredMowingHoursIntensityDaily = new TimeSpan(0, 0, (int)reqMowSeconds);
                        zone.IslandsEnable = operation.Robot.Zone_settings.Islands_enable[5];
                        if (operation.Robot.Zone_settings.Near_wire_follow_max_distance[5] != null)
                        zone.NearWireFollowMaxTrack = operation.Robot.Zone_settings.Near_wire_follow_max_distance[5].Value;

                        operationData.OperationData.ZonesSettings.Add(zone);

                        //zone6
                        zone = new ZoneSettings();
                        // Subzone4 uses index 6, the last slot, so each per-zone array needs seven
                        // elements. Otherwise this record throws and is dropped by the catch
                        // below.
                        zone.Zone = Zones.Subzone4;
                        zone.ProgramEnable = operation.Robot.Zone_settings.Program_enable[6];
                        if (int.TryParse(operation.Robot.Zone_settings.Zones_area[6], out area))
                            zone.Area = area;
                        zone.EdgeEnable = operation.Robot.Zone_settings.Edge_enable[0];
                        if (operation.Robot.Zone_settings.Subzone_distance[6] != null)
                            zone.EntryPoint = operation.Robot.Zone_settings.Subzone_distance[6].Value;
                        zone.RequiredMowingHours = operation.Robot.Zone_settings.Mowing_hour_required[6];
                        zone.PerformedMowingHours = operation.Robot.Zone_settings.Mowing_hour_actual[6];
                        if (operation.Robot.Zone_settings.Mowing_hour_completed[6].HasValue)
                        zone.MowingPercent = operation.Robot.Zone_settings.Mowing_hour_completed[6].Value;
                        zone.Intensity = operation.Robot.Zone_settings.Zones_intansity[6];
                        zone.RequiredMowingHoursDaily = operation.Robot.Zone_settings.Mowing_hour_required_daily[6];
                        reqMowSeconds = zone.RequiredMowingHoursDaily.TotalSeconds + (zone.RequiredMowingHoursDaily.TotalSeconds * (zone.Intensity / 100.0));
                        zone.RequiredMowingHoursIntensityDaily = new TimeSpan(0, 0, (int)reqMowSeconds);
                        zone.IslandsEnable = operation.Robot.Zone_settings.Islands_enable[6];
                        if (operation.Robot.Zone_settings.Near_wire_follow_max_distance[6] != null)
                        zone.NearWireFollowMaxTrack = operation.Robot.Zone_settings.Near_wire_follow_max_distance[6].Value;

                        // With seven entries added, the RK list mirrors positions 0 to 6 of the
                        // source arrays.
                        operationData.OperationData.ZonesSettings.Add(zone);
                    }
                    #endregion OperationData

                    #region SortingDatetime

                    // A default DateTime stands for a missing value. The charge start is
                    // preferred, then the operation start, and the email receive date is the last
                    // fallback.
                    if (operationData.Charge.StartDatetime != new DateTime())
                        operationData.SortingDatetime = operationData.Charge.StartDatetime;
                    else if (operationData.OperationData.StartDatetime != new DateTime())
                        operationData.SortingDatetime = operationData.OperationData.StartDatetime;
                    else
                        operationData.SortingDatetime = operationData.OperationData.EmailReceiveDate;

                    #endregion SortingDatetime

                    #region "OperationStopReason" Branch
                    // Stores the reason message for going to base only when it is known for this
                    // robot type. A zero ID means there is no reason.
                    if (operation.Base_search.GoToBaseReasonID != 0)
                    {
                        // Only a message whose robot type, message type and ID all match is
                        // stored. IsFailure is not required here, unlike the failure lookups
                        // below.
                        RobotMessage stop_reason = DataStore.RobotMessages.Find(stop =>
                                        stop.RobotType == operationData.OperationData.RobotType
                                        && stop.RobotMessageTypeID == RobotMessageType.OperationEnd_ToBase
                                        && stop.MessageID == operation.Base_search.GoToBaseReasonID);
                        // Without a match, GoToBaseReason keeps its default.
                        if (stop_reason != null)
                            operationData.GoToBase.GoToBaseReason = stop_reason;
                    }

                    // A halt reason is copied as a temporary stop together with its duration.
                    if (operation.Base_search.Halt_reason != null)
                    {
                        // The halt reason is already a message object, so it is stored without a
                        // lookup.
                        operationData.OperationFailures.TemporaryStop.RobotFail = operation.Base_search.Halt_reason;
                        operationData.OperationFailures.TemporaryStop.MessageID = operation.Base_search.Halt_reason.MessageID;
                        // GetHashCode on the message type enum gives its number, the form in which
                        // MessageType is stored.
                        operationData.OperationFailures.TemporaryStop.MessageType = operation.Base_search.Halt_reason.RobotMessageTypeID.GetHashCode();
                        // The halt time is copied as the duration of the temporary stop.
                        operationData.OperationFailures.TemporaryStopDuration = operation.Base_search.Halt_time;
                    }
                    #region Edge
                    // Each edge end reason is added only when it is defined as a failure for this
                    // robot type. It goes to both the Mowing stage and the overall edge list.
                    if (operation.Edge.EgdeEndReasonIDs != null)
                    {
                        // Each reason ID is looked up on its own, so duplicate IDs each produce
                        // their own entry when a failure message matches.
                        foreach (var fail in operation.Edge.EgdeEndReasonIDs)
                        {
                            // Same four-part match as the other failure lookups, with the edge
                            // message type.
                            RobotMessage robotMessage = DataStore.RobotMessages.Find(reason =>
                                           reason.RobotMessageTypeID == RobotMessageType.OperationEnd_Edge
                                           && reason.RobotType == operationData.OperationData.RobotType
                                           && reason.MessageID == fail
                                           && reason.IsFailure);
                            // Reason IDs without a failure message for this robot type are
                            // skipped.
                            if (robotMessage != null)
                            {
                                // The same FailInfo is added to both lists below.
                                var failInfo = new FailInfo();
                                failInfo.MessageID = fail;
                                failInfo.MessageType = RobotMessageType.OperationEnd_Edge.GetHashCode();
                                failInfo.RobotFail = robotMessage;
                                operationData.Mowing.OperationStopInfo.Failures.Add(failInfo);
                                operationData.OperationFailures.EdgeEndReasons.Failures.Add(failInfo);
                            }
                        }
                    }
                    #endregion Edge
                    #region GoToBase

                    // Entered on the go-to-base reason ID, but the message looked up is the
                    // general stop reason ID.
                    if (operation.Base_search.GoToBaseReasonID != 0)
                    {
                        // A match needs both conditions: a non-zero go-to-base reason ID and a
                        // failure message for the stop reason ID.
                        RobotMessage robotMessage = DataStore.RobotMessages.Find(reason =>
                                        reason.RobotMessageTypeID == RobotMessageType.OperationEnd_ToBase
                                        && reason.RobotType == operationData.OperationData.RobotType
                                        && reason.MessageID == operation.General.StopReasonID
                                        && reason.IsFailure);
                        // Without a match, nothing is added here.
                        if (robotMessage != null)
                        {
                            // This entry is what the duplicate check in the Base case later finds,
                            // which keeps the stop reason from being listed twice on GoToBase.
                            var failInfo = new FailInfo();
                            failInfo.MessageID = operation.General.StopReasonID;
                            failInfo.MessageType = RobotMessageType.OperationEnd_ToBase.GetHashCode();
                            failInfo.RobotFail = robotMessage;
                            operationData.GoToBase.OperationStopInfo.Failures.Add(failInfo);
                            operationData.OperationFailures.GoToBaseEndReasons.Failures.Add(failInfo);
                        }
                    }

                    #endregion GoToBase
                    #region Near wire following
                    // Near-wire end reasons that are failures are attached to the GoToBase stage
                    // and to the overall near-wire list.
                    if (operation.Base_search.NearWireEndReasonIDs != null)
                    {
                        // Same pattern as the edge reasons, using the near-wire message type.
                        foreach (var fail in operation.Base_search.NearWireEndReasonIDs)
                        {
                            RobotMessage robotMessage = DataStore.RobotMessages.Find(reason =>
                                        reason.RobotMessageTypeID == RobotMessageType.OperationEnd_Near_Wire_Following
                                        && reason.RobotType == operationData.OperationData.RobotType
                                        && reason.MessageID == fail
                                        && reason.IsFailure);
                            // Unmatched IDs are skipped.
                            if (robotMessage != null)
                            {
                                var failInfo = new FailInfo();
                                failInfo.MessageID = fail;
                                failInfo.MessageType = RobotMessageType.OperationEnd_Near_Wire_Following.GetHashCode();
                                failInfo.RobotFail = robotMessage;
                                operationData.GoToBase.OperationStopInfo.Failures.Add(failInfo);
                                operationData.OperationFailures.NearWireFollowEndReasons.Failures.Add(failInfo);
                            }
                        }
                    }

                    #endregion Near wire following
                    #region Depart stage
                    // Shunt reasons already carry their message, so no lookup is needed. Only
                    // those flagged as failures are kept.
                    if (operation.Depart.Shunt_reasons != null)
                    {
                        // ShuntEvents is replaced only when shunt reasons exist. Otherwise it
                        // keeps whatever the new RobotOperationData held.
                        operationData.OperationFailures.ShuntEvents = new OperationStopInfo();
                        // Every shunt reason is examined, with no early exit.
                        foreach (var fail in operation.Depart.Shunt_reasons)
                        {
                            // Shunt entries are filtered by their own IsFailure flag instead of a
                            // DataStore lookup.
                            if (fail.IsFailure)
                            {
                                var failInfo = new FailInfo();
                                failInfo.MessageID = fail.MessageID;
                                // The ID is copied from the shunt message, and the type is fixed
                                // to OperationShunt.
                                failInfo.MessageType = RobotMessageType.OperationShunt.GetHashCode();
                                failInfo.RobotFail = fail;
                                operationData.OperationFailures.ShuntEvents.Failures.Add(failInfo);

                            }
                        }
                    }

                    #endregion Depart stage
                    #region Charging problems
                    // Charge can fail only when at least one problem bit is set. With a zero value
                    // the record goes straight to the success branch.
                    if (operation.Charge.Charging_problems != 0)
                    {
                        // The mask starts at bit 0 and moves one bit left on each pass.
                        long mask = 0x1;
                        // This counts the defined messages, not the highest ID, so bits are tested
                        // only up to that count. Example: messages with IDs 0, 1 and 5 give a
                        // count of 3, so bit 5 is never tested.
                        int bitCount = DataStore.RobotMessages.FindAll(message => message.RobotMessageTypeID == RobotMessageType.OperationCharge_Problem && message.RobotType == operationData.OperationData.RobotType).Count;
                        // Bit i of Charging_problems maps to the charge-problem message with ID i.
                        // Only as many bits are tested as there are charge-problem messages
                        // defined for this robot type. Example: a value of 0b101 with three
                        // messages defined yields IDs 0 and 2, if those are marked as failures.
                        for (int i = 0; i < bitCount; i++)
                        {
                            // Only set bits lead to a lookup. Clear bits just advance the mask.
                            if ((operation.Charge.Charging_problems & mask) != 0)
                            {
                                // The bit position i is used directly as the message ID.
                                RobotMessage robotMessage = DataStore.RobotMessages.Find(reason =>
                                        reason.RobotMessageTypeID == RobotMessageType.OperationCharge_Problem
                                        && reason.RobotType == operationData.OperationData.RobotType
                                        && reason.MessageID == i
                                        && reason.IsFailure);
                                // A set bit with no failure message for this robot type is
                                // ignored.
                                if (robotMessage != null)
                                {
                                    var failInfo = new FailInfo();
                                    failInfo.MessageID = i;
                                    failInfo.MessageType = RobotMessageType.OperationCharge_Problem.GetHashCode();
                                    failInfo.RobotFail = robotMessage;
                                    // Each matched problem goes to the Charge stage and to the
                                    // overall charging failures list.
                                    operationData.Charge.OperationStopInfo.Failures.Add(failInfo);
                                    operationData.OperationFailures.ChargingFailures.Failures.Add(failInfo);

                                }
                            }
                            // The shift happens on every pass, whether or not the bit was set, so
                            // that i and the bit position stay in step.
                            mask <<= 1;
                        }

                        // The record stops at the Charge stage unless both of these hold: there is
                        // no stop reason, and either there are no no-depart reasons or mowing did
                        // start. In every other case it is added with Charge failed and the
                        // success branch is skipped.
                        if (!(operation.General.StopReasonID == 0
                            && (operation.Depart.NoDepartReasonIDs == null || operationData.Mowing.StartDatetime != DateTime.MinValue)))
                        {
                            // FailStage records that the operation ended at Charge. No later stage
                            // gets a Success value on this path.
                            operationData.OperationFailures.FailStage = Infra.RobotOperationStages.Charge;
                            // Marks the Charge stop info as failed before the tooltip is built
                            // from it.
                            operationData.Charge.OperationStopInfo.Success = false;
                            // BuildTooltip is called after Success is set and all failures are in
                            // place.
                            operationData.Charge.OperationStopInfo.BuildTooltip();
                            Operations.Add(operationData);
                            // Skips the whole success branch for this record.
                            continue;
                        }
                    }
                    #endregion Charging problems
                    #endregion "OperationStopReason" Branch
                    #region "OperationSuccess" Branch
                    // Charge is marked successful for every operation that gets past the charge
                    // check.
                    operationData.Charge.OperationStopInfo.Success = true;

                    #region Depart stage
                    // A flag is needed because the break below only leaves the foreach. The
                    // continue that skips the record must run outside that loop.
                    bool departFailed = false;
                    if (operation.Depart.NoDepartReasonIDs != null)
                    {
                        // The loop stops at the first matched failure found while mowing never
                        // started. Otherwise it checks every reason ID.
                        foreach (var fail in operation.Depart.NoDepartReasonIDs)
                        {
                            // Same lookup pattern, with the no-depart message type.
                            RobotMessage robotMessage = DataStore.RobotMessages.Find(reason =>
                                           reason.RobotMessageTypeID == RobotMessageType.OperationNo_Depart
                                           && reason.RobotType == operationData.OperationData.RobotType
                                           && reason.MessageID == fail
                                           && reason.IsFailure);
                            // Reasons without a failure message are skipped and do not stop
                            // depart.
                            if (robotMessage != null)
                            {
                                var failInfo = new FailInfo();
                                failInfo.MessageID = fail;
                                failInfo.MessageType = RobotMessageType.OperationNo_Depart.GetHashCode();
                                failInfo.RobotFail = robotMessage;
                                operationData.Depart.OperationStopInfo.Failures.Add(failInfo);
                                // Recorded on both lists before deciding whether depart actually
                                // failed.
                                operationData.OperationFailures.NoDepartReason.Failures.Add(failInfo);
                                // A no-depart reason counts as a depart failure only when mowing
                                // never started, meaning the start time is still
                                // DateTime.MinValue. Otherwise it is recorded, and the operation
                                // goes on to the later checks.
                                if (operationData.Mowing.StartDatetime == DateTime.MinValue)
                                {
                                    // Depart is the fail stage. Charge was already marked
                                    // successful above.
                                    operationData.OperationFailures.FailStage = Infra.RobotOperationStages.Depart;
                                    operationData.Depart.OperationStopInfo.Success = false;
                                    operationData.Depart.OperationStopInfo.BuildTooltip();
                                    Operations.Add(operationData);
                                    departFailed = true;
                                    // Leaves the foreach, so the remaining no-depart IDs are not
                                    // examined.
                                    break;
                                }
                            }
                        }
                    }
                    // Skips the rest of this operation, because it was already added to the list
                    // as a depart failure.
                    if (departFailed)
                        continue;
                    // Reached when no no-depart failure applied, including when the IDs were only
                    // recorded because mowing had started.
                    operationData.Depart.OperationStopInfo.Success = true;
                    #endregion Depart stage
                    // A zero stop reason goes to the else branch at the end, where every stage is
                    // marked successful.
                    if (operation.General.StopReasonID != 0)
                    {
                        // Only a stop reason defined as a failure for this robot type is treated
                        // as one.
                        RobotMessage robotMessage = DataStore.RobotMessages.Find(reason =>
                                        reason.RobotMessageTypeID == RobotMessageType.OperationEnd_ToBase
                                        && reason.RobotType == operationData.OperationData.RobotType
                                        && reason.MessageID == operation.General.StopReasonID
                                        && reason.IsFailure);
                        // Without a failure match, the record is treated as fully successful in
                        // the else branch below.
                        if (robotMessage != null)
                        {
                            // Built once, then placed on whichever stage the state bits point to.
                            var failInfo = new FailInfo();
                            failInfo.MessageID = operation.General.StopReasonID;
                            failInfo.MessageType = RobotMessageType.OperationEnd_ToBase.GetHashCode();
                            failInfo.RobotFail = robotMessage;

                            // At most the lowest 16 bits of OperationState are examined.
                            int bitCount = 16;
                            // Starts at bit 0 and moves left only while bits are clear.
                            long mask = 0x1;
                            // Set once a stage is attributed, so the operation is added only once
                            // and the loop ends.
                            bool failFound = false;
                            // Takes the lowest set bit among the first 16 bits of OperationState.
                            // Bit 0x4 marks the Base stage, bit 0x8 marks the Zone stage, and any
                            // other set bit marks Mow. Example: a state of 0x0C hits 0x4 first and
                            // gives Base.
                            for (int i = 0; i < bitCount; i++)
                            {
                                // The break inside the switch only leaves the switch, so this
                                // check is what ends the for loop on the next pass.
                                if (failFound)
                                {
                                    break;
                                }
                                // On a set bit the mask is not shifted. The switch then attributes
                                // the stage.
                                if ((operation.General.OperationState & mask) != 0)
                                {
                                    // The switch works on the mask value, not on i, so the cases
                                    // name bit values.
                                    switch (mask)
                                    {
                                        case 0x4:
                                            operationData.OperationFailures.FailStage = Infra.RobotOperationStages.Base;
                                            // A Base failure means the zone and mowing stages
                                            // before it are counted as successful.
                                            operationData.GoToZone.OperationStopInfo.Success = true;
                                            operationData.Mowing.OperationStopInfo.Success = true;
                                            // The same type and ID may already be on this stage
                                            // from the GoToBase-reason block above, so it is added
                                            // only once.
                                            if (operationData.GoToBase.OperationStopInfo.Failures.Find(existing => existing.MessageType == failInfo.MessageType && existing.MessageID == failInfo.MessageID) == null)
                                                operationData.GoToBase.OperationStopInfo.Failures.Add(failInfo);
                                            // GoToBase fails here, after the zone and mowing
                                            // stages were marked successful.
                                            operationData.GoToBase.OperationStopInfo.Success = false;
                                            operationData.GoToBase.OperationStopInfo.BuildTooltip();
                                            // Added here rather than after the loop, since this
                                            // case settles the record.
                                            Operations.Add(operationData);
                                            failFound = true;
                                            break;

                                        //failure to go to zone.
                                        case 0x8:
                                            // GoToZone fails. Mowing and GoToBase get no Success
                                            // value on this path.
                                            operationData.OperationFailures.FailStage = Infra.RobotOperationStages.Zone;
                                            // Skips the add when the same type and ID are already
                                            // on the GoToZone stage.
                                            if (operationData.GoToZone.OperationStopInfo.Failures.Find(existing => existing.MessageType == failInfo.MessageType && existing.MessageID == failInfo.MessageID) == null)
                                                operationData.GoToZone.OperationStopInfo.Failures.Add(failInfo);
                                            // GoToZone is marked failed.
                                            operationData.GoToZone.OperationStopInfo.Success = false;
                                            operationData.GoToZone.OperationStopInfo.BuildTooltip();
                                            Operations.Add(operationData);
                                            failFound = true;
                                            break;

                                        // Any lowest set bit other than 0x4 and 0x8 lands here as
                                        // a Mow failure. Example: a state of 0x5 hits 0x1 first
                                        // and gives Mow, even though 0x4 is also set.
                                        default:
                                            operationData.OperationFailures.FailStage = Infra.RobotOperationStages.Mow;
                                            // GoToZone is successful here, and GoToBase is left
                                            // without a Success value.
                                            operationData.GoToZone.OperationStopInfo.Success = true;
                                            // Skips the add when the same type and ID are already
                                            // on the Mowing stage.
                                            if (operationData.Mowing.OperationStopInfo.Failures.Find(existing => existing.MessageType == failInfo.MessageType && existing.MessageID == failInfo.MessageID) == null)
                                                operationData.Mowing.OperationStopInfo.Failures.Add(failInfo);
                                            // Mowing is marked failed.
                                            operationData.Mowing.OperationStopInfo.Success = false;
                                            operationData.Mowing.OperationStopInfo.BuildTooltip();
                                            Operations.Add(operationData);
                                            failFound = true;
                                            break;
                                    }
                                }
                                else
                                    mask <<= 1;
                            }
                            // Reached when none of the first 16 bits is set. The stop is then
                            // attributed to Mow, and only this path fills OperationStopReason.
                            if (!failFound)
                            {
                                // Same Mow attribution as the default case, with the stop reason
                                // also stored on OperationFailures.
                                operationData.OperationFailures.FailStage = Infra.RobotOperationStages.Mow;
                                operationData.OperationFailures.OperationStopReason = failInfo;
                                operationData.GoToZone.OperationStopInfo.Success = true;
                                // Skips the add when the same type and ID are already on the
                                // Mowing stage.
                                if (operationData.Mowing.OperationStopInfo.Failures.Find(existing => existing.MessageType == failInfo.MessageType && existing.MessageID == failInfo.MessageID) == null)
                                    operationData.Mowing.OperationStopInfo.Failures.Add(failInfo);
                                operationData.Mowing.OperationStopInfo.Success = false;
                                operationData.Mowing.OperationStopInfo.BuildTooltip();
                                Operations.Add(operationData);
                                // Nothing follows in this iteration, so this has the same effect
                                // as reaching the end of the loop body.
                                continue;
                            }
                        }
                        else
                        {
                            // A stop reason that does not match any failure message for this robot
                            // type is treated as a full success on every stage.
                            operationData.GoToZone.OperationStopInfo.Success = true;
                            // GoToBase is marked successful too, unlike on every failure path
                            // above.
                            operationData.Mowing.OperationStopInfo.Success = true;
                            operationData.GoToBase.OperationStopInfo.Success = true;
                            Operations.Add(operationData);
                        }
                    }
                    else
                    {
                        // No stop reason: the zone, mowing and base stages are all successful, as
                        // in the unmatched-reason branch above.
                        operationData.GoToZone.OperationStopInfo.Success = true;
                        operationData.Mowing.OperationStopInfo.Success = true;
                        operationData.GoToBase.OperationStopInfo.Success = true;
                        Operations.Add(operationData);
                    }
                    #endregion "OperationSuccess" Branch

                }
                catch (Exception ex)
                {
                    // Drops only this operation. The rest of the list is still analysed.
                    DebugExceptionCategory.Bug(Logger.Log, "Ops!", ex);
                }
            }

            // Holds one entry for each input record that was mapped without an exception, in input
            // order.
            return Operations;
        }


        #endregion Data History process

    }

}
