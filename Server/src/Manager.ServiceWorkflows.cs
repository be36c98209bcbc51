/*
 * Runs the robot service procedures (mainboard replacement, factory default, front-board
 * replacement and programming) and records a statistics document for each, along with helpers that
 * send EEPROM, BLE and raw API messages to the robot. The workflow-backed procedures run their
 * workflow on the thread pool and map cancellation and abort exceptions to result error codes.
 * They then publish the result through the workflows event aggregator, flatten the process log and
 * upload. Robot_factory_default and FrontboardReplacement fill statistics fields themselves from
 * shared globals: client data, the connected session, robot info and the communication device.
 * Each upload inserts a document under a fixed name and, only on success, starts the
 * UploadStatisticsScheduler.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Google.Protobuf.WellKnownTypes;
using Infra;
using Infra.AppStatistics;
using Infra.Exceptions;
using Infra.Extensions;
using Infra.Workflows;
using Microsoft.CSharp.RuntimeBinder;
using SolnoTo;
using MtdDownloadOperations;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RJCP.IO.Ports;
using Server.Events;
using static Server.DatabaseAccessors;
using Server.Scheduler;
using Server.Workflows.RobotWorkflows;
using Server.Workflows.WorkflowArgs;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using Windows.System.UserProfile;

namespace Server
{
    public static partial class Manager
    {
        #region Workflows

        /// <summary>
        /// Being async void, callers cannot await this method or catch its exceptions; completion
        /// is reported only through the MainbordReplacementResponseEvent published below. The
        /// stopwatch spans the whole workflow, including thread-pool scheduling.
        /// </summary>
        public static async void MainboardReplacement(CancellationToken cancellationToken)
        {
            Stopwatch stopw = new Stopwatch();
            stopw.Start();
            // This default object is what remains if Execute throws, so the catch blocks below set
            // their error code on it rather than on a workflow-built result.
            MainboardReplacementResult result = new MainboardReplacementResult();
            MainboardReplacementWorkflowArgs args = new MainboardReplacementWorkflowArgs(cancellationToken, GlobalVariables.Robot_info);
            try
            {
                // The workflow body runs on a thread-pool thread; awaiting the Task.Run rethrows
                // anything thrown inside the lambda, which is what lets the catch blocks below see
                // cancellation and abort.
                await Task.Run(async () =>
                {
                    result = await MainboardReplacementWorkflow.Execute(args);
                });
            }
            catch (OperationCanceledException)
            {
                // Cancellation raised through the token becomes the Canceled error code.
                result.Error = MainboardReplacementResult.Errors.Canceled;
            }

            catch (WorkflowAbortException)
            {
                // A WorkflowAbortException thrown by the workflow becomes the Abort error code.
                result.Error = MainboardReplacementResult.Errors.Abort;
            }
            catch (Exception)
            {
            }
            // Any other exception leaves result without an error code set, and timing, the event
            // and the upload still run.
            stopw.Stop();
            // Pass mirrors result.Success, and RuningTime is the total elapsed wall time of the
            // workflow call.
            result.ProcessDetails.AppStatisticsData.Pass = result.Success;
            result.ProcessDetails.AppStatisticsData.RuningTime = stopw.Elapsed;

            // Subscribers receive the result before the Log below is rebuilt, so the Log they see
            // is whatever the workflow left in ProcessDetails.
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<Infra.Events.Workflows.MainbordReplacementResponseEvent>().Publish(new Infra.Events.Workflows.MainbordReplacementResponseEventArgs(result));

            result.ProcessDetails.AppStatisticsData.Log = string.Empty;

            // Joins every ProcessLog entry with a newline, and Trim then drops the trailing one:
            // entries "a" and "b" give "a", a newline, "b". An empty ProcessLog yields an empty
            // Log.
            foreach (var Process_log in result.ProcessLog)
            {
                result.ProcessDetails.AppStatisticsData.Log += Process_log + Environment.NewLine;
            }
            result.ProcessDetails.AppStatisticsData.Log = result.ProcessDetails.AppStatisticsData.Log.Trim();
            // The returned bool is not used; an upload failure is only logged inside the helper.
            UploadMainboardReplacementAppStatistic(result.ProcessDetails);
        }

        /// <summary>
        /// Stores the detail as a document named MainboardReplacementProcessDetail and starts the
        /// UploadStatisticsScheduler only when the insert reports success. Any exception is logged
        /// as fatal and turned into a false result, so it never reaches the caller.
        /// </summary>
        private static bool UploadMainboardReplacementAppStatistic(MainboardReplacementProcessDetail mainboardReplacementProcessDetail)
        {

            bool uploaded = false;
            try
            {
                uploaded = StatisticsDocumentDataBaseAPI.InsertDocument("MainboardReplacementProcessDetail", mainboardReplacementProcessDetail);
                if (uploaded)
                {
                    SchedulerManager.Start("UploadStatisticsScheduler");
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Fatal("mainboard Replacement Process Detail not uploaded - " + ex.Message);

                uploaded = false;
            }

            return uploaded;
        }

        /// <summary>
        /// Sends a factory-default command directly, without a workflow, reports the ack through an
        /// event, waits for the robot and optionally uploads statistics. The return value is the
        /// ack from the send alone; the robot-response waits are only logged and affect neither the
        /// return value nor the statistics Pass flag.
        /// </summary>
        public static async Task<bool> Robot_factory_default(FactoryDefaultType factory_default_type, bool wait_for_ack = false, int max_waiting_time = 3000, bool show_message_to_user = false, object sender = null, bool updaloadStat = true)
        {
            FactoryDefaultProcessDetail factoryDefaltProcessDetail = new FactoryDefaultProcessDetail();
            factoryDefaltProcessDetail.AppStatisticsData.Log = string.Empty;

            Stopwatch stopw = new Stopwatch();
            stopw.Start();
            // This shared static flag is raised while the command and the first wait run, and it
            // is lowered before the PRS-specific steps.
            Factory_deafult_is_on = true;
            bool ack = Robot_api.RobotSendFactoryDefault(factory_default_type, wait_for_ack, max_waiting_time);
            // The message is never filled in, so the FactoryDefaultEvent always carries an empty
            // message.
            string message = string.Empty;
            factoryDefaltProcessDetail.AppStatisticsData.Log += $"Ack recived = {ack}" + Environment.NewLine;
            // With show_message_to_user the FactoryDefaultEvent carries the type and sender;
            // otherwise only a GeneralEvent holding the ack is published.
            if (show_message_to_user)
            {
                Publish(new Server.Events.FactoryDefaultEvent(ack, message, factory_default_type, sender), false);
            }
            else
            {
                Publish(new GeneralEvent(null, null, ack, null), false);
            }

            // The first wait allows up to 10000; its outcome goes into the log only.
            bool robotRes = await Wait_for_robot_response(false, 10000);
            factoryDefaltProcessDetail.AppStatisticsData.Log += $"Wait for robot response = {robotRes}" + Environment.NewLine;
            Logger.Log.InfoFormat("Factory default {0} {1}", GlobalFunctions.Convert_enum_item_to_string(factory_default_type.ToString()), ack);           
            Factory_deafult_is_on = false;
            // PRS robots get a second, longer wait, a 350 ms pause and a clock set. The earlier
            // log entries end with a newline, so the appended text still starts its own line.
            if (Robot_get_type() == RobotType.Prs)
            {
                await Wait_for_robot_response(false, 20000);
                // Thread.Sleep blocks the current thread even though the method is async.
                Thread.Sleep(350);
                Set_robot_date_time();
                factoryDefaltProcessDetail.AppStatisticsData.Log += $"Set robot Date Time";

            }
            stopw.Stop();
            // When updaloadStat is false, the detail holds only the log and is discarded, and only
            // the ack is returned.
            if (updaloadStat)
            {
                factoryDefaltProcessDetail.AppStatisticsData.Log = factoryDefaltProcessDetail.AppStatisticsData.Log.Trim();
                factoryDefaltProcessDetail.AppStatisticsData.Pass = ack;
                factoryDefaltProcessDetail.AppStatisticsData.RuningTime = stopw.Elapsed;
                factoryDefaltProcessDetail.AppStatisticsData.ClientID = Infra.GlobalVariables.ClientData.Client.GetHashCode();
                factoryDefaltProcessDetail.AppStatisticsData.ProjectID = Infra.GlobalVariables.ClientData.Project.GetHashCode();
                int.TryParse(Infra.GlobalVariables.ClientData.Version.ToString().Substring(Infra.GlobalVariables.ClientData.Version.ToString().Length - 3), out factoryDefaltProcessDetail.AppStatisticsData.AppVersion);
                // TryParse writes 0 to its out field on failure, so a non-numeric dealer number or
                // user id is stored as 0.
                int.TryParse(Connected_Mtd_Session.ConnectedUser.Body.DealerNumber.ToString(), out factoryDefaltProcessDetail.AppStatisticsData.DealerID);
                int.TryParse(Connected_Mtd_Session.ConnectedUser.Body.UserId, out factoryDefaltProcessDetail.AppStatisticsData.UserID);
                factoryDefaltProcessDetail.AppStatisticsData.Region = GlobalizationPreferences.HomeGeographicRegion;
                factoryDefaltProcessDetail.AppStatisticsData.UserName = UserInfo.Email;
                factoryDefaltProcessDetail.AppStatisticsData.UserType = GetUserType().GetHashCode();
                factoryDefaltProcessDetail.AppStatisticsData.RobotType = GlobalVariables.Robot_info.RobotType.GetHashCode();
                factoryDefaltProcessDetail.AppStatisticsData.ConnectionType = (int)Robot_api.Communication_device.ConnectionType;
                factoryDefaltProcessDetail.AppStatisticsData.RobotSWVersion = GlobalVariables.Robot_info.Software_test_id;
                factoryDefaltProcessDetail.AppStatisticsData.BatteryVoltage = GlobalVariables.Robot_info.Battery_voltage;
                // Local time, with a colon rather than a dot before the milliseconds.
                factoryDefaltProcessDetail.AppStatisticsData.PerformDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
                factoryDefaltProcessDetail.AppStatisticsData.RobotSerialNumber = GlobalVariables.Robot_info.RobotSerialNumber;
                factoryDefaltProcessDetail.FactoryDefaultType = factory_default_type.GetHashCode();
                factoryDefaltProcessDetail.FactoryDefaultName = factory_default_type.GetDescription();
                UploadFactoryDefaultAppStatistic(factoryDefaltProcessDetail);
            } 
            // The ack is returned whatever the upload outcome.
            return ack;
        }

        /// <summary>
        /// Follows the same shape as MainboardReplacement: async void, runs FactoryDefaultWorkflow
        /// on the thread pool, publishes FactoryDefaultEvent, then flattens the log and uploads.
        /// Unlike Robot_factory_default, it takes its statistics fields from the workflow's
        /// ProcessDetails instead of filling them here.
        /// </summary>
        public static async void FactoryDefault(CancellationToken cancellationToken,FactoryDefaultType factoryDefaultType)
        {
            Stopwatch stopw = new Stopwatch();
            stopw.Start();
            FactoryDefaultResult result = new FactoryDefaultResult();
            try
            {
                // The args are built inside the try, so an exception while building them is also
                // handled by the catch blocks.
                FactoryDefaultWorkflowArgs args = new FactoryDefaultWorkflowArgs(cancellationToken, GlobalVariables.Robot_info,Robot_api, factoryDefaultType);
                await Task.Run(async () =>
                {
                    var res = await FactoryDefaultWorkflow.Execute(args);
                    // result is replaced only when Execute returns normally; if it throws, the
                    // default object created above remains.
                    result = res;
                });
            }
            catch (OperationCanceledException)
            {
                result.Error = FactoryDefaultResult.Errors.Canceled;
            }
            catch (WorkflowAbortException)
            {
                result.Error = FactoryDefaultResult.Errors.Abort;
            }
            catch (Exception)
            {
            }

            stopw.Stop();
            result.ProcessDetails.AppStatisticsData.Pass = result.Success;
            result.ProcessDetails.AppStatisticsData.RuningTime = stopw.Elapsed;

            // The event is published before the Log is rebuilt from ProcessLog, as in the
            // mainboard wrapper.
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<Infra.Events.Workflows.FactoryDefaultEvent>().Publish(new Infra.Events.Workflows.FactoryDefaultEventArgs(result));

            result.ProcessDetails.AppStatisticsData.Log = string.Empty;
            foreach (var Process_log in result.ProcessLog)
            {
                result.ProcessDetails.AppStatisticsData.Log += Process_log + Environment.NewLine;
            }
            result.ProcessDetails.AppStatisticsData.Log = result.ProcessDetails.AppStatisticsData.Log.Trim();

            UploadFactoryDefaultAppStatistic(result.ProcessDetails);
        }

        /// <summary>
        /// Same pattern as the other upload helpers, but stores the document under the name
        /// FactoryDefaultProcessDetail.
        /// </summary>
        private static bool UploadFactoryDefaultAppStatistic(FactoryDefaultProcessDetail factoryDefaultProcessDetail)
        {

            bool uploaded = false;
            try
            {
                uploaded = StatisticsDocumentDataBaseAPI.InsertDocument("FactoryDefaultProcessDetail", factoryDefaultProcessDetail);
                if (uploaded)
                {
                    SchedulerManager.Start("UploadStatisticsScheduler");
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Fatal("factory default Process Detail not uploaded - " + ex.Message);

                uploaded = false;
            }

            return uploaded;
        }

        #region Frontboard Replacement 
        /// <summary>
        /// Sets the BLE name with up to three attempts, validates it, publishes an outcome event
        /// and uploads statistics. It runs synchronously and blocks, because each attempt first
        /// sleeps waiting_time inside Robot_set_ble_name.
        /// </summary>
        public static void FrontboardReplacement(int waiting_time = 1000)
        {
            FrontboardReplacementProcessDetail FrontboardReplacementProcessDetail = new FrontboardReplacementProcessDetail();
            FrontboardReplacementProcessDetail.AppStatisticsData.Log = string.Empty;

            Stopwatch stopw = new Stopwatch();
            stopw.Start();
            bool ack = false;
            bool isSucceeded = false;
            string message;
            string BleName = "";

            // The loop stops at the first success, and the logged retry index is zero-based: a
            // failure followed by a success logs retry 0 with False and then retry 1 with True.
            for (int i = 0; i < 3; i++)
            {
                isSucceeded = Robot_set_ble_name(waiting_time);
                FrontboardReplacementProcessDetail.AppStatisticsData.Log += string.Format("Set BLE Name retry {0}, Result = {1}.", i, isSucceeded) + Environment.NewLine;
                if (isSucceeded)
                {
                    break;
                }
            }
            // Two paths fail: every set attempt failed, or validation returned an empty name. ack
            // stays false on both.
            if (!isSucceeded)
            {
                FrontboardReplacementProcessDetail.AppStatisticsData.Log += "Process failed." + Environment.NewLine;
                message = "The Frontboard replacement process has failed. Please try again.";
            }
            else
            {
                // Success requires a non-empty name from RobotBLENameValidation; ack becomes true
                // only on this branch.
                BleName = RobotBLENameValidation();
                if (BleName != "")
                {
                    message = "The action has been performed successfully." + Environment.NewLine +
                              "Please attach the robot to the base station for pairing." + Environment.NewLine +
                              "To make sure the robot will perform well, it's essential running these tests" + Environment.NewLine +
                              "1.Wire Test" + Environment.NewLine +
                              "2.Bumper Test" + Environment.NewLine +
                              "3.Lift & Load Test" + Environment.NewLine +
                              "4.Caster Wheel Test.";
                    ack = true;
                    FrontboardReplacementProcessDetail.AppStatisticsData.Log += "Set BLE Name finished successfully, BLE Name = " + BleName + Environment.NewLine;
                }
                else
                {
                    FrontboardReplacementProcessDetail.AppStatisticsData.Log += "Process failed." + Environment.NewLine;
                    message = "The Front Board replacement process has failed. Please try again.";
                }
            }
            // RuningTime is read while the stopwatch is still running, before the event is
            // published, so publishing time is not counted.
            FrontboardReplacementProcessDetail.AppStatisticsData.RuningTime = stopw.Elapsed;
            FrontboardReplacementProcessDetail.AppStatisticsData.Log = FrontboardReplacementProcessDetail.AppStatisticsData.Log.Trim();

            // BleName is empty on both failure paths, so the event and the stored BLEName carry an
            // empty name then.
            Publish(new FrontboardReplecementEvent(ack, message, BleName), false);
            stopw.Stop();
            FrontboardReplacementProcessDetail.BLEName = BleName;

            FrontboardReplacementProcessDetail.AppStatisticsData.Pass = ack;
            FrontboardReplacementProcessDetail.AppStatisticsData.ClientID = Infra.GlobalVariables.ClientData.Client.GetHashCode();
            FrontboardReplacementProcessDetail.AppStatisticsData.ProjectID = Infra.GlobalVariables.ClientData.Project.GetHashCode();
            // AppVersion is parsed the same way as in Robot_factory_default; with no try here, a
            // Substring exception propagates to the caller before anything is uploaded.
            int.TryParse(Infra.GlobalVariables.ClientData.Version.ToString().Substring(Infra.GlobalVariables.ClientData.Version.ToString().Length - 3), out FrontboardReplacementProcessDetail.AppStatisticsData.AppVersion);
            int.TryParse(Connected_Mtd_Session.ConnectedUser.Body.DealerNumber.ToString(), out FrontboardReplacementProcessDetail.AppStatisticsData.DealerID);
            int.TryParse(Connected_Mtd_Session.ConnectedUser.Body.UserId, out FrontboardReplacementProcessDetail.AppStatisticsData.UserID);
            FrontboardReplacementProcessDetail.AppStatisticsData.Region = GlobalizationPreferences.HomeGeographicRegion;
            FrontboardReplacementProcessDetail.AppStatisticsData.UserName = UserInfo.Email;
            FrontboardReplacementProcessDetail.AppStatisticsData.UserType = GetUserType().GetHashCode();
            FrontboardReplacementProcessDetail.AppStatisticsData.RobotType = GlobalVariables.Robot_info.RobotType.GetHashCode();
            FrontboardReplacementProcessDetail.AppStatisticsData.ConnectionType = (int)Robot_api.Communication_device.ConnectionType;
            FrontboardReplacementProcessDetail.AppStatisticsData.RobotSWVersion = GlobalVariables.Robot_info.Software_test_id;
            FrontboardReplacementProcessDetail.AppStatisticsData.BatteryVoltage = GlobalVariables.Robot_info.Battery_voltage;
            FrontboardReplacementProcessDetail.AppStatisticsData.PerformDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
            FrontboardReplacementProcessDetail.AppStatisticsData.RobotSerialNumber = GlobalVariables.Robot_info.RobotSerialNumber;

            UploadFrontboardReplacementAppStatistic(FrontboardReplacementProcessDetail);
        }

        /// <summary>
        /// Same pattern as the other upload helpers, with the document name
        /// FrontboardReplacementProcessDetail.
        /// </summary>
        private static bool UploadFrontboardReplacementAppStatistic(FrontboardReplacementProcessDetail frontboardReplacementProcessDetail)
        {

            bool uploaded = false;
            try
            {
                uploaded = StatisticsDocumentDataBaseAPI.InsertDocument("FrontboardReplacementProcessDetail", frontboardReplacementProcessDetail);
                if (uploaded)
                {
                    SchedulerManager.Start("UploadStatisticsScheduler");
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Fatal("Frontboard Replacement Process Detail not uploaded - " + ex.Message);

                uploaded = false;
            }

            return uploaded;
        }
        #endregion

        /// <summary>
        /// Builds a new AppStatistics record from shared globals, with Pass always true, fills
        /// screen, language and OS fields on the caller's detail object, and stores it. Everything
        /// sits inside one try, so any failure, such as a version string shorter than three
        /// characters or a failing WMI query, is logged as a bug and returns false.
        /// </summary>
        public static bool UploadAppicationLoadedStatistic(ApplicationLoadedDetail appicationLoadedDetail, int PrimaryScreenWidth, int PrimaryScreenHeight, int dpi)
        {
            bool uploaded = false;
            try
            {
                AppStatistics appStatistics = new AppStatistics(ProcessType.Application_loaded);
                appStatistics.Pass = true;
                appStatistics.ClientID = Infra.GlobalVariables.ClientData.Client.GetHashCode();
                appStatistics.ProjectID = Infra.GlobalVariables.ClientData.Project.GetHashCode();
                int.TryParse(Infra.GlobalVariables.ClientData.Version.ToString().Substring(Infra.GlobalVariables.ClientData.Version.ToString().Length - 3), out appStatistics.AppVersion);
                int.TryParse(Connected_Mtd_Session.ConnectedUser.Body.DealerNumber.ToString(), out appStatistics.DealerID);
                int.TryParse(Connected_Mtd_Session.ConnectedUser.Body.UserId, out appStatistics.UserID);
                appStatistics.Region = GlobalizationPreferences.HomeGeographicRegion;
                appStatistics.UserName = UserInfo.Email;
                appStatistics.UserType = GetUserType().GetHashCode();
                appStatistics.RobotType = GlobalVariables.Robot_info.RobotType.GetHashCode();
                appStatistics.ConnectionType = (int)Robot_api.Communication_device.ConnectionType;
                appStatistics.RobotSWVersion = GlobalVariables.Robot_info.Software_test_id;
                appStatistics.BatteryVoltage = GlobalVariables.Robot_info.Battery_voltage;
                appStatistics.PerformDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
                appStatistics.RobotSerialNumber = GlobalVariables.Robot_info.RobotSerialNumber;
                // The caller's object is modified, and any AppStatisticsData it already held is
                // replaced.
                appicationLoadedDetail.AppStatisticsData = appStatistics;
                appicationLoadedDetail.PrimaryScreenWidth = PrimaryScreenWidth;
                appicationLoadedDetail.PrimaryScreenHeight = PrimaryScreenHeight;
                appicationLoadedDetail.DPI = dpi;
                appicationLoadedDetail.ScreenCount = System.Windows.Forms.Screen.AllScreens.Count();
                appicationLoadedDetail.Language = GlobalVariables.Selected_language.ToString();
                // Window starts empty and stays empty if the WMI query returns no objects.
                appicationLoadedDetail.Window = "";
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                {
                    var information = searcher.Get();
                    if (information != null)
                    {
                        // If several objects come back, the last one wins; the value has the form
                        // of the Caption, " - ", then the OSArchitecture.
                        foreach (ManagementObject obj in information)
                        {
                            appicationLoadedDetail.Window = obj["Caption"].ToString() + " - " + obj["OSArchitecture"].ToString();
                        }
                    }
                    // Rewrites two literal substrings of the caption to the shorter names given; a
                    // caption containing neither is unchanged.
                    appicationLoadedDetail.Window = appicationLoadedDetail.Window.Replace("NT 5.1.2600", "XP");
                    appicationLoadedDetail.Window = appicationLoadedDetail.Window.Replace("NT 5.2.3790", "Server 2003");
                }
                uploaded = StatisticsDocumentDataBaseAPI.InsertDocument<ApplicationLoadedDetail>("AppicationLoadedDetail", appicationLoadedDetail);
                if (uploaded)
                {
                    SchedulerManager.Start("UploadStatisticsScheduler");
                }
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Not uploaded", ex);
                uploaded = false;
            }

            return uploaded;
        }
        /// <summary>
        /// An async void wrapper for the programming workflow. The optional result argument goes
        /// into the workflow args, while programmingResult here starts as a new object and is
        /// replaced by whatever the workflow returns.
        /// </summary>
        public static async void Programming(CancellationToken cancellationToken, ProgrammingResult result=null)
        {
            Stopwatch stopw = new Stopwatch();
            stopw.Start();
            ProgrammingResult programmingResult = new ProgrammingResult();
            try
            {
                ProgrammingWorkflowArgs args = new ProgrammingWorkflowArgs(cancellationToken, GlobalVariables.Robot_info, Robot_api,result);
                await Task.Run(async () =>
                {
                    var res = await ProgrammingWorkflow.Execute(args);
                    programmingResult = res;
                });
            }
            catch (OperationCanceledException)
            {
                programmingResult.Error = ProgrammingResult.Errors.Canceled;
            }
            catch (WorkflowAbortException)
            {
                programmingResult.Error = ProgrammingResult.Errors.OperationAborted;
            }
            catch (Exception) { }
            // The retry count is copied before the event is published, so subscribers see it.
            programmingResult.ProcessDetails.RetryCount = programmingResult.RetryCounter;
            stopw.Stop();
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<Infra.Events.Workflows.ProgrammingEvent>().Publish(new Infra.Events.Workflows.ProgrammingEventArgs(programmingResult));
            // HardwareDisqualified counts as a pass in the statistics, with its failure reason
            // cleared; every other outcome uses Success. Pass is set after the event, so
            // subscribers see Pass as the workflow left it.
            if(programmingResult.Error == ProgrammingResult.Errors.HardwareDisqualified)
            {
                programmingResult.ProcessDetails.AppStatisticsData.Pass = true;
                programmingResult.ProcessDetails.FailedReason = "";
            }
            else programmingResult.ProcessDetails.AppStatisticsData.Pass = programmingResult.Success;
            programmingResult.ProcessDetails.AppStatisticsData.Log = string.Empty;
            foreach (var Process_log in programmingResult.ProcessLog)
            {
                programmingResult.ProcessDetails.AppStatisticsData.Log += Process_log + Environment.NewLine;
            }
            programmingResult.ProcessDetails.AppStatisticsData.Log = programmingResult.ProcessDetails.AppStatisticsData.Log.Trim();
            // The stopwatch was stopped before the event, so RuningTime excludes publishing and
            // log flattening.
            programmingResult.ProcessDetails.AppStatisticsData.RuningTime = stopw.Elapsed;

            UploadProgrammingAppStatistic(programmingResult.ProcessDetails);
        }

        private static bool UploadProgrammingAppStatistic(ProgrammingProcessDetail programmingProcessDetail)
        {

            bool uploaded = false;
            try
            {
                uploaded = StatisticsDocumentDataBaseAPI.InsertDocument("ProgrammingProcessDetail", programmingProcessDetail);
                if (uploaded)
                {
                    SchedulerManager.Start("UploadStatisticsScheduler");
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Fatal("Programming Process Detail not uploaded - " + ex.Message);

                uploaded = false;
            }

            return uploaded;
        }
        
        
        /// <summary>
        /// Forwards the mow flag and the four direction flags to the robot unchanged.
        /// </summary>
        public static void Robot_remote_control(bool mow_enable, bool down_enable, bool up_enable, bool right_enable, bool left_enable)
        {
            Robot_api.RobotSendRemoteControl(mow_enable, down_enable, up_enable, right_enable, left_enable);
        }

        /// <summary>
        /// Writes the GSM flag to EEPROM and verifies it by reading back: each attempt sets the
        /// value, waits 400 ms, requests it and compares the shared static
        /// RobotAPI.Requested_eeprom_param_value. It returns true on the first match and false
        /// after max_retry mismatches; a max_retry of 0 or less sends nothing and returns false.
        /// true writes 1, false writes 0.
        /// </summary>
        public static bool Robot_set_gsm_enable_flag(bool gsm_enable, int max_retry = 3)
        {
            uint value_to_write = Convert.ToUInt32(gsm_enable == true ? 1 : 0);
            short paramId = Convert.ToInt16(Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ENABLE_GSM", ""));
            for (int i = 0; i < max_retry; i++)
            {
                Robot_api.RobotSendEepromParamSet(paramId, value_to_write);
                Thread.Sleep(400);
                Robot_api.RobotSendEepromParamGet(paramId);
                // The check relies on the get reply having already updated the shared static value
                // when this line runs.
                if (Server.RobotAPI.Requested_eeprom_param_value == value_to_write) return true;

            }
            return false;
        }
        /// <summary>
        /// Same write, wait, read-back loop as the GSM setter, but against the SD-card EEPROM
        /// parameter.
        /// </summary>
        public static bool Robot_set_sd_card_enable_flag(bool sd_card_enable, int max_retry = 3)
        {
            uint value_to_write = Convert.ToUInt32(sd_card_enable == true ? 1 : 0);
            short paramId = Convert.ToInt16(Get_index_of_enum_value("EepromParameterId", "API_EEPROM_PARAM_ID_ENABLE_SD_CARD", ""));
            for (int i = 0; i < max_retry; i++)
            {
                Robot_api.RobotSendEepromParamSet(paramId, value_to_write);
                Thread.Sleep(400);
                Robot_api.RobotSendEepromParamGet(paramId);
                if (Server.RobotAPI.Requested_eeprom_param_value == value_to_write) return true;

            }
            return false;
        }

        public static void Robot_get_rom_crc()
        {
        }

        /// <summary>
        /// Builds the payload for a named API message, sends it, then builds the packet again and
        /// returns those bytes. For Eeprom_param_set each parameter is expanded by
        /// Convert_long_value_to_byte_array; for any other message each parameter is cast to a
        /// single byte, keeping only the low 8 bits, so 300 becomes 44.
        /// </summary>
        public static byte[] Robot_api_message(string api_message_name, List<uint> parameters = null, int parameter_id = 0, byte bitmap = 0, 
            bool wait_for_ack = false, int max_waiting_time = 500)
        {
            List<byte> parameter_data = new List<byte>();

            int message_id = Get_index_of_enum_value("ApiMessageId", api_message_name, "");

            // Null parameters are treated as an empty list, giving an empty payload.
            foreach (var parameter in parameters ?? new List<uint>())
            {
                if (api_message_name == "Eeprom_param_set")
                {
                    parameter_data.AddRange(GlobalFunctions.Convert_long_value_to_byte_array(parameter).ToList());
                }
                else
                {
                    parameter_data.Add((byte)parameter);
                }
            }

            Robot_api.Robot_send_api_message(message_id, parameter_data, parameter_id, bitmap, wait_for_ack, max_waiting_time);
            // The returned packet is built separately from the send, with parameter_id passed both
            // as an int and cast to a byte, so 300 appears as 44 in the byte argument.
            byte[] data_to_send = Robot_api.RobotPreparePacketToSend(message_id, null, null, parameter_data, parameter_id, (byte)parameter_id, bitmap);
            return data_to_send;
        }
        /// <summary>
        /// Only starts the named scheduler; this method does not wait for any calibration result.
        /// </summary>
        public static void Robot_check_calibration_state()
        {
            SchedulerManager.Start("RobotCalStateScheduler");
        }

        /// <summary>
        /// Blocks for waiting_time ms, then sends the bluetooth_device_name miscellaneous request
        /// with an empty payload; it returns false only when that send reports failure.
        /// </summary>
        public static bool Robot_set_ble_name(int waiting_time = 1000)
        {
            bool ret = true;
            Thread.Sleep(waiting_time);
           
            if (!Robot_api.RobotSendMiscellaneous(Get_index_of_enum_value("MiscellaneousType", "bluetooth_device_name", ""), new List<byte>())) ret = false;

            return ret;
        }

        /// <summary>
        /// Reads the Bluetooth-name and serial-number EEPROM strings. When the name equals "Mo"
        /// followed by the serial, it resets the Bluetooth hardware and returns that name;
        /// otherwise it returns an empty string.
        /// </summary>
        public static string Compare_robot_eeprom_bluetooth_name(int max_waiting_time = 5000)
        {
            int bluetooth_device_name_index = Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_BLUETOOTH_DEVICE_NAME", "");
            int robot_Serial_Number_index = Get_index_of_enum_value("EepromStringId", "API_EEPROM_STRING_ID_ROBOT_SERIAL_NUMBER", "");
            int miscellaneous_type_index = Get_index_of_enum_value("MiscellaneousType", "get_ble_device_name", "");

            //Clean Misc - ble_device_name to 0
            Robot_api.RobotResponse.Miscellaneous.Types[miscellaneous_type_index].Values[0] = 0;

            //Clean Eeprom - bluetooth_device_name and robot serial number to avoid false results
            Robot_api.RobotResponse.EepromString.Values[bluetooth_device_name_index].Value = "";
            Robot_api.RobotResponse.EepromString.Values[robot_Serial_Number_index].Value = "";

            // Each read asks for an ack within 4000 and then sleeps a further 1000 ms before
            // taking the cached value from RobotResponse.
            Robot_api.RobotSendEepromStringGet(bluetooth_device_name_index, true, 4000);
            Thread.Sleep(1000);
            string bluetooth_device_name = Robot_api.RobotResponse.EepromString.Values[bluetooth_device_name_index].Value;
            Robot_api.RobotSendEepromStringGet(robot_Serial_Number_index, true, 4000);
            Thread.Sleep(1000);
            string robot_serial_number = Robot_api.RobotResponse.EepromString.Values[robot_Serial_Number_index].Value;

            // For serial "12345" the expected name is "Mo12345". Because the expected name always
            // has the prefix, two failed reads that leave both values empty compare "" with "Mo"
            // and fail.
            if (bluetooth_device_name == ("Mo" + robot_serial_number))
            {
                // The reset happens only on a match, before the name is returned.
                Bluetooth_hardware_reset();
                return "Mo" + robot_serial_number;
            }
            else return "";
        }

        /// <summary>
        /// Sends the get_ble_device_name request and waits for an ack; it returns the send result,
        /// not the name itself.
        /// </summary>
        public static bool Robot_get_ble_name(int max_waiting_time = 500)
        {
            int miscellaneous_type_index = Get_index_of_enum_value("MiscellaneousType", "get_ble_device_name", "");
            return Robot_api.RobotSendMiscellaneous(miscellaneous_type_index, new List<byte>(), wait_for_ack: true, max_waiting_time : max_waiting_time);
        }

        #endregion   
    }
}
