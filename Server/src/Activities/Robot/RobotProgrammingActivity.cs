/*
 * Runs a firmware update for a connected or out-of-brick robot as a fixed chain of stages, one
 * after another. The stages are port check, software file fetch, battery check, entering
 * programming mode, flashing, and exiting programming mode. Each stage opens with StartStage and
 * closes with StageEnd, which log it and record its status on the ProgrammingResult. Failures are
 * reported by assigning ProgrammingResult.Error; ThrowError turns an "Error" property change into
 * a WorkflowAbortException that unwinds Execute. RT robots are flashed from a raw binary through
 * STMSoftwareProgrammer. RK robots are flashed from an RKS package through RkSoftwareProgrammer,
 * or from a bootloader_main binary over BLE. Progress reaches the dialog and the workflow event
 * aggregator through UpdateProgrammingProcess.
 */
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.Exceptions;
using Infra.UserInteractions;
using Infra.Workflows;
using MtdDownloadOperations;
using RJCP.IO.Ports;
using Server.Scheduler;
using Server.Software_Programmer;
using Server.Workflows.WorkflowArgs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Activities.Robot
{
    /// <summary>
    /// All run state lives in static fields that Execute overwrites at its start, so every helper
    /// reads the current run's values from them and a second concurrent Execute would replace them.
    /// </summary>
    public static class RobotProgrammingActivity
    {
        /// <summary>
        /// Size of the fresh incoming buffer handed to the communication device before each
        /// STMSoftwareProgrammer run.
        /// </summary>
        public const int COM_INCOMING_BUFFER_BYTES_NUMBER_MAX = 1024;

        /// <summary>
        /// Checked at each stage start, except ExitProgrammingMode, and inside the polling loops;
        /// ThrowIfCancellationRequested raises OperationCanceledException, which Execute catches.
        /// </summary>
        private static CancellationToken _cancellationToken;

        private static ProgrammingWorkflowArgs _workflowArgs;
        private static ProgrammingResult _result;
        private static ProgressInteraction _activityProgress;
        private static MessageInteraction _activityMessage;

        /// <summary>
        /// May be filled from the communication device in CheckAvailablePort when the result
        /// supplies none; later used for boot mode, DFU start and EndProgramming.
        /// </summary>
        private static string _portName;
        /// <summary>
        /// Replaced in SWFileDownload by the manual path or the local versions folder path, so
        /// later stages use that file rather than the one carried in the result.
        /// </summary>
        private static FileInfo _fileInfo;
        /// <summary>
        /// Captured once at the start: true when the robot was not connected, which makes
        /// ExitProgrammingMode call RobotConnectionManager.Connect before waiting for a response.
        /// </summary>
        private static bool _outOfBrickMode;

        /// <summary>
        /// Stages run strictly in order because each depends on the previous one: the port name
        /// before the file, the file before flashing, and the closed port before the programmers
        /// reopen it. ExitProgrammingMode runs in finally so schedulers and the connection are
        /// restored after success, cancellation or abort. With ThrowExeptions false, every
        /// exception is logged to ProcessLog and the result is returned; with it true, the
        /// exception is rethrown after the finally block runs.
        /// </summary>
        public static async Task<ProgrammingResult> Execute(ProgrammingWorkflowArgs workflowArgs)
        {
            _workflowArgs = workflowArgs;
            _cancellationToken = _workflowArgs.CancellationToken;
            _result = _workflowArgs.Result;
            _portName = _result.PortName;
            _fileInfo = _result.FileInfo;
            // A disconnected robot at start means out-of-brick mode; CheckBattery also tests
            // Connected directly to skip its checks.
            _outOfBrickMode = !_workflowArgs.RobotInfo.Connected;

            // Progress is expressed as a 0 to 100 percentage, matching the percent that
            // programmers pass to UpdateProgrammingProcess.
            _activityProgress = new ProgressInteraction() { Minimum = 0, Maximum = 100 };
            _activityMessage = new MessageInteraction();

            // The dialog is bound to these two interaction objects, so later changes to their
            // Header, Message, Text and Value are what the user sees.
            GlobalVariables.UserIntrcationService.OpenProgressbarDialog(false, _activityMessage, InteractionTypeEnum.None, _activityProgress);

            try
            {
                // Subscribed before any stage so the first Error assignment in any stage aborts
                // the chain; the subscription stays in place after a normal run until Unregister
                // is called.
                _result.PropertyChanged += ThrowError;

                // Runs before the stage chain and outside StartStage, so it records the old
                // versions on every call, even when stages are skipped on a retry.
                UpdateAppStatistic();
                CheckAvailablePort();
                SWFileDownload();
                CheckBattery();
                EnterProgrammingMode();
                await StartProgramming();
            }
            catch (OperationCanceledException oce)
            {
                // Cancellation is logged at debug level plus a plain line in ProcessLog; the
                // result is returned as it stands unless ThrowExeptions is set.
                Logger.Log.Debug("Canceled - " + oce.Message);
                WriteToLog("Operation Canceled.");
                if (_workflowArgs.ThrowExeptions)
                    throw;
            }
            catch (WorkflowAbortException wae)
            {
                WriteToLog($"Operation Aborted. {wae.CallerName} {wae.CallerLine}");
                if (_workflowArgs.ThrowExeptions)
                    throw;
            }
            catch (Exception e)
            {
                WriteToLog("Exception = " + e.Message);
                if (_workflowArgs.ThrowExeptions)
                    throw;
            }
            finally
            {
                // The exit stage has its own guard so a failure while restoring schedulers or
                // reconnecting does not hide the result, unless ThrowExeptions asks for rethrow.
                try
                {
                    await ExitProgrammingMode();
                }
                catch (Exception e) when (!_workflowArgs.ThrowExeptions)
                {
                    // Catches the OperationCanceledException from ExitProgrammingMode's own token
                    // check and a WorkflowAbortException raised when WaitForRobotFailed is
                    // assigned while ThrowError is still attached.
                    WriteToLog("Exception = " + e.Message);
                }
            }
            // Returned in every path that does not rethrow, including after cancellation or abort,
            // so callers inspect Error, ProcessLog and stage statuses to learn what happened.
            return _result;
        }

        /// <summary>
        /// Returns false for a stage the result already marks as done, so calling Execute again
        /// with the same ProgrammingResult skips the finished stages. Cancellation is checked
        /// before that test for every stage except ExitProgrammingMode, so it applies even to skipped stages.
        /// </summary>
        private static bool StartStage(ProgrammingResult.ProcessStages stage)
        {
            // ExitProgrammingMode is exempt so that, when called from finally after a
            // cancellation, it still resumes schedulers instead of throwing at once.
            if (stage != ProgrammingResult.ProcessStages.ExitProgrammingMode)
                _cancellationToken.ThrowIfCancellationRequested();

            if (_result.GetStageStatus(stage))
                return false;

            // Stages without a Description attribute fall back to the enum name, so log lines read
            // "CheckBattery - Started." rather than " - Started.".
            string toLogDesc = string.IsNullOrEmpty(Infra.Global_Functions.Global.GetDescription(stage)) ? stage.ToString() : Infra.Global_Functions.Global.GetDescription(stage);
            WriteToLog(toLogDesc + " - Started.");
            _result.StartStage(stage);

            // Passes the raw description, not the fallback; ProcessUpdateHandler ignores an empty
            // string, so an undescribed stage leaves the dialog header unchanged.
            ProcessUpdateHandler(Infra.Global_Functions.Global.GetDescription(stage));

            return true;
        }

        /// <summary>
        /// Clears the progress flag so the next stage starts without a stale progress bar; the
        /// result records the stage as done, which makes StartStage skip it on a later Execute with
        /// the same result.
        /// </summary>
        private static void StageEnd(ProgrammingResult.ProcessStages stage)
        {
            _activityProgress.IsProgress = false;

            string toLogDesc = string.IsNullOrEmpty(Infra.Global_Functions.Global.GetDescription(stage)) ? stage.ToString() : Infra.Global_Functions.Global.GetDescription(stage);
            WriteToLog(toLogDesc + " - Finished.");

            _result.StageEnd(stage);
        }

        /// <summary>
        /// Copies the robot's currently reported versions into ProcessDetails as the old versions;
        /// any exception from reading RobotInfo is only logged so statistics never stop the update.
        /// </summary>
        private static void UpdateAppStatistic()
        {
            try
            {
                _result.ProcessDetails.ControllerOldVersion = _workflowArgs.RobotInfo.Software_test_id;
                _result.ProcessDetails.MonitorOldVersion = _workflowArgs.RobotInfo.Monitor_test_id;
                _result.ProcessDetails.UIOldVersion = _workflowArgs.RobotInfo.UISoftwareVersion;
            }
            catch (Exception e)
            {
                WriteToLog("Update App Statistic Error = " + e.Message);
            }
        }

        /// <summary>
        /// Detaches ThrowError from the current result; Execute does not call it itself, so a
        /// caller reusing or discarding the result must call this to stop later Error changes from
        /// throwing.
        /// </summary>
        public static void Unregister()
        {
            if (_result != null)
            {
                _result.PropertyChanged -= ThrowError;
            }
        }

        /// <summary>
        /// Raised synchronously from inside whatever code assigned Error, so the
        /// WorkflowAbortException surfaces at that assignment and skips the rest of the stage,
        /// including its StageEnd. Unsubscribing first means only the first error throws; later
        /// Error assignments, such as those in ExitProgrammingMode, no longer abort.
        /// </summary>
        private static void ThrowError(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Error")
            {
                _result.PropertyChanged -= ThrowError;
                throw new WorkflowAbortException();
            }
        }

        /// <summary>
        /// Only the header and message are used; the progress and button parameters are accepted
        /// but have no effect here. A null or empty header leaves both fields untouched.
        /// </summary>
        private static void ProcessUpdateHandler(string message, string unTranslatedMessage = "", bool ProcessBar = true, DialogsUserButton okButton = DialogsUserButton.Ok, DialogsUserButton cancelButton = DialogsUserButton.Cancel)
        {
            if (!string.IsNullOrEmpty(message))
            {
                _activityMessage.Header = message;
                _activityMessage.Message = unTranslatedMessage;
            }
        }

        /// <summary>
        /// Every line goes both to the application logger and to the result's ProcessLog, which is
        /// what callers see after Execute returns.
        /// </summary>
        private static void WriteToLog(string log)
        {
            Logger.Log.Info(log);
            _result.ProcessLog.Add(log);
        }

        /// <summary>
        /// Polls the system port list every 200 ms for up to 20000 ms, about 100 polls, until the
        /// expected port appears.
        /// </summary>
        private static void CheckAvailablePort()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.CheckAvailablePort))
                return;

            // The device's current port name is the fallback when the result does not name one,
            // and the chosen name is stored in ProcessDetails either way.
            if (string.IsNullOrEmpty(_portName))
                _portName = _workflowArgs.RobotAPI.Communication_device.Get_port_name();
            _result.ProcessDetails.Port = _portName;
            const int waitForPortMsTimeOut = 20000;
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            while (true)
            {
                _cancellationToken.ThrowIfCancellationRequested();
                // Lists ports through Manager.Robot_api rather than the workflow's RobotAPI, while
                // the port name above came from the workflow's device.
                List<string> availablePorts = Manager.Robot_api.Communication_device.Get_available_port_names(false);
                // A listed port also matches when it equals the name with every "Mo" substring
                // removed; for example, "MoX" matches a listed "X".
                if (availablePorts.Contains(_portName) || availablePorts.Contains(_portName.Replace("Mo", "")))
                {
                    break;
                }
                // Timeout is checked after the availability test, so a port that appears on the
                // last poll still passes.
                if (stopWatch.ElapsedMilliseconds > waitForPortMsTimeOut)
                {
                    WriteToLog("Port " + _portName + " is not available");
                    _result.Error = ProgrammingResult.Errors.PortNotAvailable;
                    break;
                }
                // Blocks the calling thread between polls; cancellation is noticed only at the top
                // of the next iteration, up to 200 ms later.
                Thread.Sleep(200);
            }
            stopWatch.Stop();

            StageEnd(ProgrammingResult.ProcessStages.CheckAvailablePort);
        }

        /// <summary>
        /// Resolves which local file will be flashed. A manual version points straight at its own
        /// path. Otherwise the file sits in the local versions folder and is fetched from the
        /// server when missing or empty.
        /// </summary>
        private static void SWFileDownload()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.SWFileDownload))
                return;
            if (_result == null || _result.SoftwareVersion == null)
            {
                WriteToLog("Null software version");
                _result.Error = ProgrammingResult.Errors.MissingFile;
            }
            if (string.IsNullOrEmpty(_result.SoftwareVersion.FileName))
            {
                WriteToLog("File Name missing " + _result.SoftwareVersion.FileName);
                _result.Error = ProgrammingResult.Errors.MissingFile;
            }
            // Manual versions are never downloaded or checked for existence here; a missing manual
            // file surfaces later when it is read.
            if (_result.SoftwareVersion.Manual)
            {
                _fileInfo = new FileInfo(_result.SoftwareVersion.SoftwareVersionPath);
            }
            else
            {
                // Built by string concatenation with a backslash separator, so the path assumes a
                // Windows-style directory.
                _fileInfo = new FileInfo(DirectoryHelper.LocalMTDSoftVersions + "\\" + _result.SoftwareVersion.SoftwareVersionName);

                // A zero-length file counts as missing, so an interrupted earlier download is
                // fetched again.
                if (!_fileInfo.Exists || _fileInfo.Length == 0)
                {
                    WriteToLog("Downloading a new software version");
                    ProcessUpdateHandler("Downloading a new software version");
                    WcfAPI wcfManager = new WcfAPI();
                    string serverMTDSWVersionsPath = DirectoryHelper.ServerVELTEVEXSoftVersions;
                    List<MtdFile> files = wcfManager.GetMTDFiles(_result.SoftwareVersion.SoftwareVersionName, serverMTDSWVersionsPath);
                    wcfManager.DownloadFile(_fileInfo.DirectoryName, files);
                    // FileInfo caches Exists and Length from its first read, so Refresh is needed
                    // to see the file just written by DownloadFile.
                    _fileInfo.Refresh();
                    if (files.Count == 0 || !_fileInfo.Exists || _fileInfo.Length == 0)
                    {
                        WriteToLog($"Failed to download File, file exists = {_fileInfo.Exists} , Size = {_fileInfo.Length}");
                        _result.Error = ProgrammingResult.Errors.FileDownloadFaild;
                    }
                }
            }

            StageEnd(ProgrammingResult.ProcessStages.SWFileDownload);
        }

        /// <summary>
        /// Asks the robot for telemetry and, for non-factory users, blocks RK robots whose reported
        /// voltage is too low.
        /// </summary>
        private static void CheckBattery()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.CheckBattery))
                return;

            // Out-of-brick runs return here without calling StageEnd, so the stage is not recorded
            // as finished and a later Execute with the same result enters it again.
            if (!_workflowArgs.RobotInfo.Connected)
                return;

            // A false return from the telemetry request is treated as an unresponsive robot.
            if (!GetTelemetryActivity.Execute(10))
            {
                WriteToLog("Get telemetry not responding");
                _result.Error = ProgrammingResult.Errors.RobotNotResponding;
            }

            // Factory users skip the voltage check. Other users with an RK are stopped below
            // 18000, in the same units that Battery_voltage reports.
            if (!Manager.CheckUserTypeValidation(UserType.Factory))
            {
                if (_workflowArgs.RobotInfo.Connected && _workflowArgs.RobotInfo.RobotType == RobotType.RK && _workflowArgs.RobotInfo.Battery_voltage < 18000)
                {
                    WriteToLog($"Low battery voltage - {_workflowArgs.RobotInfo.Battery_voltage}");
                    _result.Error = ProgrammingResult.Errors.LowBattery;
                }
            }

            StageEnd(ProgrammingResult.ProcessStages.CheckBattery);
        }

        /// <summary>
        /// Frees the serial link for the programmers: pauses schedulers so no background traffic
        /// uses the port, resets a debug bitmap on the robot, and then closes the port.
        /// </summary>
        private static void EnterProgrammingMode()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.EnterProgrammingMode))
                return;

            ProcessUpdateHandler("Programming a new software version", _fileInfo.Name, true, DialogsUserButton.Ok, DialogsUserButton.Ok);

            WriteToLog("Pause all schedulers");
            // Paused here and resumed only in ExitProgrammingMode. For the four errors that
            // ExitProgrammingMode returns early on, the schedulers stay paused.
            SchedulerManager.PauseAll();

            WriteToLog("Closing communication port");
            Stopwatch closePortSW = new Stopwatch();
            closePortSW.Restart();

            // Up to three tries; a disconnected robot skips the call entirely, and the first true
            // return ends the loop.
            for (int counter = 0; counter < 3; counter++)
            {
                if (!_workflowArgs.RobotInfo.Connected || Manager.Robot_api.Robot_set_debug_misc_bitmap(0, 0))
                {
                    break;
                }
            }

            // The first Close result is ignored; after a 200 ms pause, the loop below keeps
            // closing until Close reports true.
            _workflowArgs.RobotAPI.Communication_device.Close();
            Thread.Sleep(200);

            // Retries every 50 ms. Once 5000 ms have passed, each retry assigns
            // ClosingCommunicationPortFailed, and with ThrowError still attached the first of
            // those assignments aborts the run.
            while (!_workflowArgs.RobotAPI.Communication_device.Close())
            {
                if (closePortSW.ElapsedMilliseconds > 5000)
                {
                    WriteToLog("Closing communication port failed.");
                    _result.Error = ProgrammingResult.Errors.ClosingCommunicationPortFailed;
                }
                Thread.Sleep(50);
            }
            WriteToLog("Communication port Close");

            StageEnd(ProgrammingResult.ProcessStages.EnterProgrammingMode);
        }

        /// <summary>
        /// Callback handed to both programmers: it updates the dialog and publishes the same state
        /// and percent to workflow subscribers.
        /// </summary>
        private static void UpdateProgrammingProcess(string state, double percent)
        {
            _activityProgress.Text = state;
            _activityProgress.Value = percent;
            // A percent of zero shows the text without a progress bar, so a programmer can report
            // a state before any data moves.
            _activityProgress.IsProgress = percent > 0;

            WorkflowProcessUpdateEventArgs args = new WorkflowProcessUpdateEventArgs(state, percent);
            // Published on every progress call, so subscribers receive each update the programmer
            // reports, not a throttled subset.
            EventManager.WorkflowsAggregator.GetEvent<WorkflowProcessUpdateEvent>().Publish(args);
        }

        /// <summary>
        /// Picks the flashing path by robot type and records the whole flash as a single
        /// Programming stage.
        /// </summary>
        private static async Task StartProgramming()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.Programming))
                return;

            // A type already set on the result wins over the live RobotInfo, which lets an
            // out-of-brick run target a robot whose type RobotInfo reports as unknown.
            if (_workflowArgs.Result.RobotType == RobotType.Unknown)
                _workflowArgs.Result.RobotType = _workflowArgs.RobotInfo.RobotType;

            if (_workflowArgs.Result.RobotType == RobotType.RT)
            {
                await RTProgramming();
            }
            else if (_workflowArgs.Result.RobotType == RobotType.RK)
            {
                await RKProgramming();
            }
            else
            {
                WriteToLog($"Unsupported robot type = {_workflowArgs.RobotInfo.RobotType}");
                _result.Error = ProgrammingResult.Errors.UnsupportedRobot;
            }
            StageEnd(ProgrammingResult.ProcessStages.Programming);
        }

        /// <summary>
        /// Only an exact lowercase ".hex" extension is converted; ".HEX" or any other extension
        /// returns the original path unchanged.
        /// </summary>
        private static string ConvertHexToBin(FileInfo file)
        {
            // The hex file is copied into the temp folder first so the conversion writes its .bin
            // beside the copy rather than beside the source file.
            if (Path.GetExtension(file.FullName) == ".hex")
            {
                string new_path = Path.Combine(DirectoryHelper.TempPath, file.Name);
                File.Copy(file.FullName, new_path, true);
                Packer.Convert_hex_file_to_bin_file(new_path);
                File.Delete(new_path);
                // For a source named a.hex, this returns TempPath\a.bin; the temporary a.hex copy
                // has already been deleted.
                return Path.ChangeExtension(new_path, ".bin");
            }
            else
                return file.FullName;
        }

        /// <summary>
        /// Produces the byte image for RKProgramming. An .rks file is returned as read. A .hex or
        /// .bin is wrapped into a one-entry RKS package, unless it is a bootloader_main image,
        /// which is returned raw. Any other extension returns an empty list with
        /// UnsupportedFileType set.
        /// </summary>
        private static async Task<List<byte>> GetRKSByteList(FileInfo file)
        {
            List<byte> rksDataBytes = new List<byte>();
            switch (Path.GetExtension(file.FullName))
            {
                case ".rks":
                    {
                        if (!file.Exists)
                        {
                            WriteToLog("Missing file " + file.FullName + ".");
                            _result.Error = ProgrammingResult.Errors.MissingFile;
                        }

                        // Runs even after MissingFile was assigned, so with ThrowError detached a
                        // missing file throws FileNotFoundException here.
                        rksDataBytes = File.ReadAllBytes(file.FullName).ToList();
                        break;
                    }

                case ".hex":
                case ".bin":
                    {
                        // Loose images bypass whatever version check Force controls in
                        // Download_to_flash_buffer, because a single image carries no package
                        // version.
                        _result.SoftwareVersion.Force = true;
                        List<GlobalVariables.PackerFile> packer_files = new List<GlobalVariables.PackerFile>();
                        file = new FileInfo(ConvertHexToBin(file));

                        // Order matters: "bootloader_ui" also contains "ui", so it must be tested
                        // before the generic "ui" branch, and "controller" and "monitor" are
                        // tested before it as well.
                        if (file.Name.Contains("bootloader_ui"))
                        {
                            packer_files.Add(new GlobalVariables.PackerFile(GlobalVariables.PackerFile.PackerTargetType.UI_loader, "STM32", file.FullName, 524288, 134217728, 0, 0, 3));
                        }
                        else if (file.Name.Contains("controller"))
                            packer_files.Add(new GlobalVariables.PackerFile(GlobalVariables.PackerFile.PackerTargetType.Controller, "STM32", file.FullName, 0, 134217728, 0, 0, 3));
                        else if (file.Name.Contains("monitor"))
                            packer_files.Add(new GlobalVariables.PackerFile(GlobalVariables.PackerFile.PackerTargetType.Monitor, "STM32", file.FullName, 524288, 134217728, 0, 0, 3));
                        else if (file.Name.Contains("ui"))
                        {
                            packer_files.Add(new GlobalVariables.PackerFile(GlobalVariables.PackerFile.PackerTargetType.UI_app, "STM32", file.FullName, 0, 134217728, 0, 0, 3));
                        }
                        else //support for booloader.bin;s
                        {
                            if (!file.FullName.Contains("bootloader_main"))
                            {
                                WriteToLog("Unsupported file type, Path = " + file.FullName + ", Extension = " + Path.GetExtension(file.FullName));
                                _result.Error = ProgrammingResult.Errors.UnsupportedFileType;
                            }
                        }

                        // Everything except bootloader_main is packed into a fixed temp file named
                        // rks_temp.rks, overwritten on each run, and read back as the package
                        // bytes.
                        if (!file.FullName.Contains("bootloader_main"))
                        {
                            //create rks
                            file = new FileInfo(Path.Combine(DirectoryHelper.TempPath, "rks_temp.rks"));
                            Packer.CreateRKSFile(packer_files, file.FullName, "rks_temp", "");
                            rksDataBytes = File.ReadAllBytes(file.FullName).ToList();
                        }
                        else
                        {
                            // A bootloader_main image is passed through as raw bytes because
                            // RKProgramming flashes it with STMSoftwareProgrammer rather than as
                            // an RKS package.
                            byte[] bin;
                            using (FileStream s = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                            {
                                bin = new byte[s.Length];
                                await s.ReadAsync(bin, 0, bin.Length);
                            }
                            rksDataBytes = bin.ToList();
                        }
                        break;
                    }
                // For an unsupported extension the method returns an empty list, which
                // RKProgramming then fails to parse.
                default:
                    {
                        WriteToLog("Unsupported file type, Path = " + file.FullName + ", Extension = " + Path.GetExtension(file.FullName));
                        _result.Error = ProgrammingResult.Errors.UnsupportedFileType;
                        break;
                    }
            }

            return rksDataBytes;
        }

        /// <summary>
        /// Puts the RT target CPU into its bootloader by a transport-specific sequence; the
        /// Http_client path does nothing.
        /// </summary>
        private static async Task CPUEnterBootMode(ConnectionType connectionType)
        {
            switch (connectionType)
            {
                // Reopens the port at 128000 baud with parity cleared, then pulses DTR and RTS
                // with 100 ms gaps: DTR high, RTS high, DTR low.
                case ConnectionType.Serial_port:
                    {
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Parity_configuration_to_even(false);
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Update_port_name(_portName);
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Close();
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Update_port_baudrate(128000);
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Try_open();
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Dtr_enable(true);
                        // The 100 ms pauses space the control-line changes so each level is held
                        // before the next one changes.
                        Thread.Sleep(100);
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Rts_enable(true);
                        Thread.Sleep(100);
                        (_workflowArgs.RobotAPI.Communication_device as ComPort).Dtr_enable(false);
                        break;
                    }
                // Connects to the named device, then asks it to start RT reception; a false result
                // sets EnterBootModeFailed.
                case ConnectionType.BLE:
                    {
                        (_workflowArgs.RobotAPI.Communication_device as BLE).Connect(_portName);
                        if (!await (_workflowArgs.RobotAPI.Communication_device as BLE).Start_rt_rx_programming())
                        {
                            WriteToLog($"Failed to Enter Boot Mode");
                            _result.Error = ProgrammingResult.Errors.EnterBootModeFailed;
                        }
                        break;
                    }
                // No boot-mode step exists for HTTP; programming continues on the existing
                // connection.
                case ConnectionType.Http_client:
                    {
                        break;
                    }
                default:
                    {
                        WriteToLog("Unsupported Connection Type = " + _workflowArgs.RobotAPI.ConnectInfo.Connection_type);
                        _result.Error = ProgrammingResult.Errors.UnsupportedConnectionType;
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the whole file in a single ReadAsync into an array sized from the stream length.
        /// </summary>
        private static async Task<byte[]> GetByteArrayFromFile(string path)
        {
            byte[] binFile;
            using (FileStream s = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                binFile = new byte[s.Length];
                await s.ReadAsync(binFile, 0, binFile.Length);
            }
            return binFile;
        }

        /// <summary>
        /// Flashes an RT robot from a binary, converting a .hex first. It enters boot mode,
        /// programs with verification, leaves programmer mode, and reboots into the application
        /// through EndProgramming at 57600 baud.
        /// </summary>
        private static async Task RTProgramming()
        {
            bool verification = true;
            string path = ConvertHexToBin(_fileInfo);

            await CPUEnterBootMode(_workflowArgs.RobotAPI.ConnectInfo.Connection_type);
            byte[] dataBytes = await GetByteArrayFromFile(path);

            // Resets the device's receive index and gives it a fresh 1024-byte buffer so no bytes
            // left over from normal traffic are parsed as bootloader replies.
            _workflowArgs.RobotAPI.Communication_device.Receive_buffer_cyclic_index = 0;
            _workflowArgs.RobotAPI.Communication_device.Incomming_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];
            _workflowArgs.RobotAPI.Communication_device.Set_programmer_mode(true);
            // The device is passed by ref, so the programmer works on the same field that RobotAPI
            // holds.
            STMSoftwareProgrammer StmsoftwareProgrammer = new STMSoftwareProgrammer(ref _workflowArgs.RobotAPI.Communication_device, UpdateProgrammingProcess);
            STMSoftwareProgrammer.STMoftwareProgrammerResultType result;
            // Programm runs synchronously and blocks this thread for the whole transfer; progress
            // arrives through UpdateProgrammingProcess.
            result = StmsoftwareProgrammer.Programm(dataBytes, verification);

            // Programmer mode is cleared and the new controller version recorded before the result
            // is checked, so ControllerNewVersion is set even when programming failed.
            _workflowArgs.RobotAPI.Communication_device.Set_programmer_mode(false);
            _result.ProcessDetails.ControllerNewVersion = _result.SoftwareVersion.SoftwareVersionTest;

            //back to the application
            if (!await StmsoftwareProgrammer.EndProgramming(_portName, 57600))
            {
                WriteToLog("Failed to exit boot mode");
                _result.Error = ProgrammingResult.Errors.ExitBootModeFailed;
            }

            // Result values ordered after Success count as failures. Boot-mode
            // exit is attempted first, so the programming error is recorded only after that.
            if (result > STMSoftwareProgrammer.STMoftwareProgrammerResultType.Success)
            {
                // The log keeps the programmer's specific result value, while Error carries only
                // the general ProgrammingFailed.
                WriteToLog($"Programming Failed = {result}");
                _result.Error = ProgrammingResult.Errors.ProgrammingFailed;
            }
        }

        /// <summary>
        /// Flashes an RK robot. A bootloader_main image goes over BLE through
        /// STMSoftwareProgrammer. Any other image is unpacked from the RKS package and each
        /// firmware entry is downloaded in package order through RkSoftwareProgrammer.
        /// </summary>
        private static async Task RKProgramming()
        {
            List<byte> rksDataBytes = await GetRKSByteList(_fileInfo);

            if (_fileInfo.Name.Contains("bootloader_main"))
            {
                // bootloader_main images can only be flashed over BLE. Any other connection type
                // sets UnsupportedConnectionType.
                if (!(_workflowArgs.RobotAPI.Communication_device is BLE))
                {
                    WriteToLog($"Unsupported Connection Type = {_workflowArgs.RobotAPI.ConnectInfo.Connection_type}");
                    _result.Error = ProgrammingResult.Errors.UnsupportedConnectionType;
                }
                // The cast yields null for a non-BLE device, so this line is reached only after
                // the check above has assigned an error.
                if (!(_workflowArgs.RobotAPI.Communication_device as BLE).Start_dfu())
                {
                    WriteToLog("Bootloader Not Responding, Start DFU failed.");
                    _result.Error = ProgrammingResult.Errors.RobotNotResponding;
                }

                _workflowArgs.RobotAPI.Communication_device.Receive_buffer_cyclic_index = 0;
                _workflowArgs.RobotAPI.Communication_device.Incomming_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];
                _workflowArgs.RobotAPI.Communication_device.Set_programmer_mode(true);
                STMSoftwareProgrammer StmsoftwareProgrammer = new STMSoftwareProgrammer(ref _workflowArgs.RobotAPI.Communication_device, UpdateProgrammingProcess);
                STMSoftwareProgrammer.STMoftwareProgrammerResultType result;
                // Passes false to Programm, whereas RTProgramming passes true.
                result = StmsoftwareProgrammer.Programm(rksDataBytes.ToArray(), false);
                if (result > STMSoftwareProgrammer.STMoftwareProgrammerResultType.Success)
                {
                    WriteToLog($"Programming Failed = {result}");
                    _result.Error = ProgrammingResult.Errors.ProgrammingFailed;
                }
            }
            else
            {
                // The using block disposes the programmer when flashing ends or an exception
                // leaves the block.
                using (RkSoftwareProgrammer softwareProgrammer = new RkSoftwareProgrammer(ref _workflowArgs.RobotAPI.Communication_device, UpdateProgrammingProcess))
                {
                    // Each returned entry names a target and describes its slice of the same
                    // package bytes, which is why the full byte array is passed again with each
                    // entry below.
                    List<Packer.Fw_file> fw_info = Packer.Unpack_fw_info(rksDataBytes.ToArray());
                    // An RKS file that yields no firmware entries sets RKSParsingFailed and
                    // aborts before the robot is sent to its bootloader.
                    if (fw_info.Count == 0)
                    {
                        WriteToLog("fail to parse the RKS file.");
                        _result.Error = ProgrammingResult.Errors.RKSParsingFailed;
                    }

                    // Open is given 3; HTTP connections also take this path, and only BLE skips
                    // it.
                    if (Manager.Get_connection_type() != ConnectionType.BLE)
                        softwareProgrammer.Communication_device.Open(3);
                    Thread.Sleep(100);
                    List<byte> parmeters = new List<byte>();
                    // HTTP boot requests carry one extra parameter byte with the value 1; serial
                    // and BLE send no parameters.
                    if (Manager.Get_connection_type() == ConnectionType.Http_client) parmeters.Add(Convert.ToByte(true));
                    // Set before the robot is rebooted so the expected drop of the link during the
                    // switch to boot mode is not handled as a disconnection.
                    Manager.RobotConnectionManager.IgnorDisconnections(true);
                    // Three sends 100 ms apart; no reply is checked, so one delivered message is
                    // enough.
                    for (int i = 0; i < 3; i++) // sending few timse for the case the com_driver in not open attr to the nonresponding problem
                    {
                        _workflowArgs.RobotAPI.Robot_send_api_message((int)RkAPI.ApiMessageId.switch_to_boot_mode, parmeters);
                        Thread.Sleep(100);
                    }
                    // Programmer mode is set after the boot-mode requests, which are sent as
                    // normal API messages.
                    _workflowArgs.RobotAPI.Communication_device.Set_programmer_mode(true);

                    // Non-BLE links are closed and reopened after a fixed 6000 ms wait so the port
                    // is reacquired once the robot has restarted into its bootloader.
                    if (Manager.Get_connection_type() != ConnectionType.BLE)
                    {
                        softwareProgrammer.Communication_device.Close();

                        await Task.Delay(6000); //wait 6 seconds, worst time boot mode start after

                        bool port = softwareProgrammer.Communication_device.Open(3);
                    }
                    Thread.Sleep(100);

                    // Start_dfu takes the port name; a false return sets RobotNotResponding.
                    if (!softwareProgrammer.Start_dfu(_portName))
                    {
                        WriteToLog("Bootloader Not Responding, Start DFU failed.");
                        _result.Error = ProgrammingResult.Errors.RobotNotResponding;
                    }
                    var programmingResults = new Dictionary<GlobalVariables.PackerFile.PackerTargetType, RkSoftwareProgrammer.ResultType>();
                    string sw_version = "";
                    ProcessUpdateHandler("Programming a new software version", "", true, DialogsUserButton.Ok, DialogsUserButton.Ok);
                    // Entries are flashed in package order, with a cancellation check before each
                    // one, so cancelling never interrupts an entry mid-transfer.
                    foreach (Packer.Fw_file fw_file in fw_info)
                    {
                        _cancellationToken.ThrowIfCancellationRequested();
                        switch ((GlobalVariables.PackerFile.PackerTargetType)fw_file.target)
                        {
                            case GlobalVariables.PackerFile.PackerTargetType.Controller:
                                {
                                    // Each case appends a line such as a newline plus "<target
                                    // description> V<version>", taking the version from the
                                    // matching SoftwareVersion field; targets without a case
                                    // append nothing.
                                    sw_version = sw_version + System.Environment.NewLine + Infra.Global_Functions.Global.GetDescription((GlobalVariables.PackerFile.PackerTargetType)fw_file.target) + " V" + _result.SoftwareVersion.SoftwareVersionTest;
                                    _result.ProcessDetails.ControllerNewVersion = _result.SoftwareVersion.SoftwareVersionTest;
                                    break;
                                }
                            case GlobalVariables.PackerFile.PackerTargetType.Monitor:
                                {
                                    sw_version = sw_version + System.Environment.NewLine + Infra.Global_Functions.Global.GetDescription((GlobalVariables.PackerFile.PackerTargetType)fw_file.target) + " V" + _result.SoftwareVersion.MonitorVersion;
                                    _result.ProcessDetails.MonitorNewVersion = _result.SoftwareVersion.MonitorVersion;
                                    break;
                                }
                            case GlobalVariables.PackerFile.PackerTargetType.UI_loader:
                                {
                                    sw_version = sw_version + System.Environment.NewLine + Infra.Global_Functions.Global.GetDescription((GlobalVariables.PackerFile.PackerTargetType)fw_file.target) + " V" + _result.SoftwareVersion.UIBootloaderVersion;
                                    break;
                                }
                            case GlobalVariables.PackerFile.PackerTargetType.UI_app:
                                {
                                    sw_version = sw_version + System.Environment.NewLine + Infra.Global_Functions.Global.GetDescription((GlobalVariables.PackerFile.PackerTargetType)fw_file.target) + " V" + _result.SoftwareVersion.UIVersion;
                                    _result.ProcessDetails.UINewVersion = _result.SoftwareVersion.UIVersion;
                                    break;
                                }
                        }
                        ProcessUpdateHandler("Programming a new software version", _fileInfo.Name + sw_version + " - Programming", true, DialogsUserButton.Ok, DialogsUserButton.Ok); 
                        RkSoftwareProgrammer.ResultType progResult;
                        // The UI loader is not downloaded when the version says it is already
                        // current; it is recorded as AllreadyUpdated instead.
                        if (fw_file.target == (int)GlobalVariables.PackerFile.PackerTargetType.UI_loader && _result.SoftwareVersion.UILoaderVersionUpdated)
                        {
                            progResult = RkSoftwareProgrammer.ResultType.AllreadyUpdated;
                        }
                        else
                            progResult = softwareProgrammer.Download_to_flash_buffer(fw_file, rksDataBytes.ToArray(), _result.SoftwareVersion.Force, true, _result.SoftwareVersion);

                        // Completes the entry's line; for two entries, sw_version becomes a
                        // newline, "<controller> V<a> - <result>", a newline, then "<monitor> V<b>
                        // - <result>".
                        sw_version += " - " + Infra.Global_Functions.Global.GetDescription(progResult);
                        switch ((GlobalVariables.PackerFile.PackerTargetType)fw_file.target)
                        {
                            case GlobalVariables.PackerFile.PackerTargetType.Controller:
                                {

                                    _result.ProcessDetails.ControllerResult = Infra.Global_Functions.Global.GetDescription(progResult);
                                    break;
                                }
                            case GlobalVariables.PackerFile.PackerTargetType.Monitor:
                                {
                                    _result.ProcessDetails.MonitorResult = Infra.Global_Functions.Global.GetDescription(progResult);
                                    break;
                                }
                            case GlobalVariables.PackerFile.PackerTargetType.UI_app:
                                {
                                    _result.ProcessDetails.UIResult = Infra.Global_Functions.Global.GetDescription(progResult);
                                    break;
                                }
                        }

                        // Dictionary.Add throws ArgumentException when two entries in the package
                        // share a target.
                        programmingResults.Add((GlobalVariables.PackerFile.PackerTargetType)fw_file.target, progResult);

                        // The loop stops at the first entry whose result orders after Success, so
                        // later entries are neither flashed nor recorded.
                        if (progResult > RkSoftwareProgrammer.ResultType.Success)
                        {
                            break;
                        }

                    }
                    // Trim strips the leading newline that the first entry added, so the status
                    // starts directly with the first target line.
                    _workflowArgs.Result.ProgrammingStatus = sw_version.Trim();

                    // taking of the update status
                    ProcessUpdateHandler("Programming a new software version", _fileInfo.Name +  sw_version, true, DialogsUserButton.Ok, DialogsUserButton.Ok);

                    // DFU is finished and programmer mode cleared even after a failed entry,
                    // because the break above only leaves the loop.
                    softwareProgrammer.Finish_dfu();
                    _workflowArgs.RobotAPI.Communication_device.Set_programmer_mode(false);
                    // Only non-BLE links are closed; BLE stays connected for ExitProgrammingMode.
                    if (!(Manager.Get_connection_type() == ConnectionType.BLE))
                        softwareProgrammer.Communication_device.Close();

                    // handle apparets files upating result using list of results
                    List<KeyValuePair<GlobalVariables.PackerFile.PackerTargetType, RkSoftwareProgrammer.ResultType>> result = programmingResults.ToList().FindAll(error => error.Value > RkSoftwareProgrammer.ResultType.Success);

                    // report update
                    if (result.Count > 0)
                    {
                        // Every failed target is logged with its result before the single
                        // ProgrammingFailed error is assigned.
                        WriteToLog("Programming Failed");
                        foreach (KeyValuePair<GlobalVariables.PackerFile.PackerTargetType, RkSoftwareProgrammer.ResultType> item in result)
                        {
                            WriteToLog(item.Key.ToString() + " failed due to " + item.Value.ToString());
                        }
                        _result.Error = ProgrammingResult.Errors.ProgrammingFailed;
                    }
                }
            }
        }

        /// <summary>
        /// Restores normal operation after programming: resumes schedulers, announces the end of
        /// the workflow, reconnects an out-of-brick robot, waits for it to respond, and sets the
        /// clock on RK robots.
        /// </summary>
        private static async Task ExitProgrammingMode()
        {
            if (!StartStage(ProgrammingResult.ProcessStages.ExitProgrammingMode))
                return;

            // With any of these four errors the method returns before resuming schedulers or
            // reconnecting, and without StageEnd. Other errors, such as LowBattery or
            // PortNotAvailable, still run the full exit path.
            if (_result.Error == ProgrammingResult.Errors.ProgrammingFailed || 
                _result.Error == ProgrammingResult.Errors.UnsupportedConnectionType || 
                _result.Error == ProgrammingResult.Errors.RobotNotResponding || 
                _result.Error == ProgrammingResult.Errors.RKSParsingFailed)
                return;

            WriteToLog("Continue all schedulers");
            // Resumes the schedulers paused in EnterProgrammingMode, passing 30000 and a caller
            // label.
            SchedulerManager.ContinueAll(30000, "ExitProgrammingMode");

            EventManager.WorkflowsAggregator.GetEvent<WorkflowProcessEndEvent>().Publish(new WorkflowProcessEndEventArgs());

            _workflowArgs.RobotAPI.Communication_device.Set_programmer_mode(false);

            // Out-of-brick runs had no connection at start, so the connection manager is asked to
            // connect now.
            if (_outOfBrickMode)
            {
                Manager.RobotConnectionManager.Connect(_cancellationToken);
            }
            // This check is separate from StartStage's, so a cancelled run still resumes
            // schedulers and clears programmer mode before throwing here.
            _cancellationToken.ThrowIfCancellationRequested();
            ProcessUpdateHandler("Trying to connect", "", false, DialogsUserButton.Ok, DialogsUserButton.Cancel);
            // Waits with the cancellation token, passing 45000; a false result sets
            // WaitForRobotFailed, which aborts through ThrowError if no earlier error detached it.
            if (!await Manager.Wait_for_robot_response(false, 45000, _cancellationToken))
            {
                WriteToLog("Robot Responding Failed");
                _result.Error = ProgrammingResult.Errors.WaitForRobotFailed;
            }
            // The branch uses RobotInfo.RobotType, not the result's RobotType that
            // StartProgramming may have set.
            if (_workflowArgs.RobotInfo.RobotType == RobotType.RK)
            {
                // Only RK robots get their clock set to the PC's local time. A failure is
                // only logged and does not set an error.
                _result.ProcessDetails.SetDateTimeSuccess = _workflowArgs.RobotAPI.Set_robot_date_time(DateTime.Now, true);
                // SetDateTimeSuccess is nullable; it is read as Value right after being assigned,
                // so it has a value here.
                if (!_result.ProcessDetails.SetDateTimeSuccess.Value)
                {
                    WriteToLog("Set Robot Date and Time failed");
                }
            }
            StageEnd(ProgrammingResult.ProcessStages.ExitProgrammingMode);
        }
    }
}
