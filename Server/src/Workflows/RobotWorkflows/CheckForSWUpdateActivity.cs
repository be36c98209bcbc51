/*
 * Decides whether a robot needs reprogramming against a target SoftwareVersion, and why, returning
 * a CheckForSWUpdateResult with an UpdateReason or an Error. A manual target short-circuits to the
 * Manual reason, and a disconnected robot gets RobotNotConnected. A connected robot is checked for
 * telemetry, optionally for zero versions, and for RK bootloader and BLE prerequisites, and is
 * then compared component by component. ThrowError turns the first Error assignment into a
 * WorkflowAbortException that is caught and swallowed, so later checks run only while no error has
 * been set. Static fields carry the call's inputs and result and are reset at the start of each
 * Execute.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Infra;
using Infra.Exceptions;
using Infra.Programming;
using Infra.RobotObjects;
using Server.Activities.Robot;
using Server.Workflows;

namespace Server.Workflows.RobotWorkflows
{
    public static class CheckForSWUpdateActivity
    {
        const int Controller_programming_ui_boot = 18;
        static Infra.RobotObjects.RobotInfoType RobotInfo;
        static Infra.Programming.CheckForSWUpdateResult Result;
        static CancellationToken CancellationToken;
        static bool DowngradeUpperVersion;
        /// <summary>
        /// failedOnZeroVersion turns zero controller, monitor or RK UI versions into errors.
        /// downgradeUpperVersion switches the comparison from "robot older than target" to "robot
        /// differs from target".
        /// </summary>
        public static Infra.Programming.CheckForSWUpdateResult Execute(CancellationToken cancellationToken, Infra.RobotObjects.RobotInfoType robotInfo, SoftwareVersion softwareVersion, bool failedOnZeroVersion = false, bool downgradeUpperVersion = false)
        {
            RobotInfo = robotInfo;
            Result = new Infra.Programming.CheckForSWUpdateResult(softwareVersion);
            CancellationToken = cancellationToken;
            DowngradeUpperVersion = downgradeUpperVersion;

            try
            {
                Result.PropertyChanged += ThrowError;
                CancellationToken.ThrowIfCancellationRequested();
                Logger.Log.Info("Check for SW version start, Robot Type = " + RobotInfo.RobotType.ToString());

                // A null target sets MissingSWVersion, which aborts, so the Manual check below is
                // reached only with a non-null target.
                if (Result.SoftwareVersion == null)
                {
                    Logger.Log.Info(string.Format("Null SW Version -  {0}", Result.SoftwareVersion));
                    Result.Error = CheckForSWUpdateResult.Errors.MissingSWVersion;
                }

                // Manual programming
                if (Result.SoftwareVersion.Manual)
                {
                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.Manual;
                }
                else
                {
                    // An ID of 0 is an error and aborts before the connection check, so it applies
                    // to disconnected robots too.
                    if (Result.SoftwareVersion.SoftwareVersionsID == 0)
                    {
                        Logger.Log.Info(string.Format("Null SW Version -  {0}", Result.SoftwareVersion));
                        Result.Error = CheckForSWUpdateResult.Errors.MissingSWVersion;
                    }

                    // Check if robot not connected
                    if (!RobotInfo.Connected)
                    {
                        Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.RobotNotConnected;
                    }
                    else
                    {
                        // Check telemetry
                        if (!GetTelemetryActivity.Execute(10))
                        {
                            Logger.Log.Info("Get telemetry not responding");
                            Result.Error = CheckForSWUpdateResult.Errors.FailedGetTelemetry;
                        }

                        CancellationToken.ThrowIfCancellationRequested();

                        // These checks run in order and each error aborts. With both controller
                        // and monitor at zero, the result therefore carries
                        // FailedZeroControllerVersion.
                        if (failedOnZeroVersion)
                        {
                            if (RobotInfo.Software_release_id == 0 || RobotInfo.Software_test_id == 0)
                            {
                                Logger.Log.Info(string.Format("Zero controller version {0} , {1}", RobotInfo.Software_release_id, RobotInfo.Software_test_id));
                                Result.Error = CheckForSWUpdateResult.Errors.FailedZeroControllerVersion;
                            }
                            if (RobotInfo.Monitor_release_id == 0 || RobotInfo.Monitor_test_id == 0)
                            {
                                Logger.Log.Info(string.Format("Zero monitor version {0} , {1}", RobotInfo.Monitor_release_id, RobotInfo.Monitor_test_id));
                                Result.Error = CheckForSWUpdateResult.Errors.FailedZeroMonitorVersion;
                            }
                            // Only RK robots are required to report a UI version.
                            if ((RobotInfo.RobotType == RobotType.RK) && (RobotInfo.UI_software_id == 0))
                            {
                                Logger.Log.Info(string.Format("Zero UI version {0}", RobotInfo.UI_software_id));
                                Result.Error = CheckForSWUpdateResult.Errors.FailedZeroUIVersion;
                            }
                        }

                        CancellationToken.ThrowIfCancellationRequested();
                        // Check UI boot loader version (allways for RK)
                        if (RobotInfo.RobotType == RobotType.RK)
                        {
                            if (RobotInfo.Ui_bootloader_version == Result.SoftwareVersion.UIBootloaderVersion)
                                Result.SoftwareVersion.UILoaderVersionUpdated = true;
                            // Bootloader requirements are enforced only when the target demands
                            // them. The controller loader is checked first. The UI loader is
                            // checked only if the controller loader is current and the UI loader
                            // is not marked updated; for example, robot UI loader 3 against target
                            // 4 gives UIBootloaderVersionUpdateRequired. Because either error
                            // aborts, BLE is checked only when both loaders pass.
                            if (Result.SoftwareVersion.MustUpdateBootloaderVersion)
                            {
                                if (RobotInfo.Controller_bootloader_version < Result.SoftwareVersion.ControllerBootloaderVersion)
                                {
                                    Logger.Log.Info("Controller Loader Update Required");
                                    Result.Error = CheckForSWUpdateResult.Errors.ControllerBootloaderVersionUpdateRequired;
                                }
                                else if (!Result.SoftwareVersion.UILoaderVersionUpdated && RobotInfo.Ui_bootloader_version < Result.SoftwareVersion.UIBootloaderVersion)
                                {
                                    Logger.Log.Info("UI Loader Update Required");
                                    Result.Error = CheckForSWUpdateResult.Errors.UIBootloaderVersionUpdateRequired;
                                }
                                if (Result.SoftwareVersion.MustUpdateBLEVersion && RobotInfo.BLE_software_id < Result.SoftwareVersion.BLEVersion)
                                {
                                    Logger.Log.Info("BLE Loader Update Required");
                                    Result.Error = CheckForSWUpdateResult.Errors.BLEBootloaderVersionUpdateRequired;
                                }
                            }
                        }

                        CancellationToken.ThrowIfCancellationRequested();

                        // Check if force programming
                        if (Result.SoftwareVersion.ForceControllerProgramming || Result.SoftwareVersion.ForceMonitorProgramming || Result.SoftwareVersion.ForceUIProgramming || Result.SoftwareVersion.ForceUIBootloaderProgramming)
                        {
                            Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.Force;
                        }
                        else
                        {
                            if (!DowngradeUpperVersion)
                            {
                                // Normal flow
                                if (RobotInfo.Software_release_id < Result.SoftwareVersion.SoftwareVersionRelease)
                                {
                                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.Controller;
                                }
                                else if (RobotInfo.Software_release_id == Result.SoftwareVersion.SoftwareVersionRelease && RobotInfo.Software_test_id < Result.SoftwareVersion.SoftwareVersionTest)
                                {
                                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.Controller;
                                }
                                else if (RobotInfo.Monitor_test_id < Result.SoftwareVersion.MonitorVersion)
                                {
                                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.Monitor;
                                }
                                else if (RobotInfo.UI_software_id < Result.SoftwareVersion.UIVersion)
                                {
                                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.UI;
                                }
                            }
                            else
                            {
                                // Downgrade flow
                                if ((RobotInfo.Software_release_id != Result.SoftwareVersion.SoftwareVersionRelease) || (RobotInfo.Software_test_id != Result.SoftwareVersion.SoftwareVersionTest))
                                {
                                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.Controller;
                                }
                                else if (RobotInfo.Monitor_test_id != Result.SoftwareVersion.MonitorVersion)
                                {
                                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.Monitor;
                                }
                                else if (RobotInfo.UI_software_id != Result.SoftwareVersion.UIVersion)
                                {
                                    Result.UpdateReason = CheckForSWUpdateResult.UpdateReasons.UI;
                                }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                Logger.Log.Info("Operation Canceled, " + ex.Message);
                // Detached first, so setting the error here does not throw out of Execute.
                Result.PropertyChanged -= ThrowError;
                Result.Error = CheckForSWUpdateResult.Errors.Cancelled;
            }
            catch (WorkflowAbortException ex)
            {
                // Nothing is set here: ThrowError already detached itself, and the Error that
                // triggered the abort remains on the result.
                Logger.Log.Info(string.Format("Operation Aborted. {0} {1}", ex.CallerName, ex.CallerLine));
            }
            catch (Exception ex)
            {
                Logger.Log.Info("Exception = " + ex.Message);
                // Any other exception becomes Errors.Unknown, assigned after the handler is
                // removed so the assignment does not throw.
                Result.PropertyChanged -= ThrowError;
                Result.Error = CheckForSWUpdateResult.Errors.Unknown;
            }

            Logger.Log.Info("Check for SW version End");
            return Result;
        }

        private static void ThrowError(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Error")
            {
                // The logged property name is always "Error" at this point, since only that
                // property reaches this branch.
                Logger.Log.Info("Check for SW version Failed " + e.PropertyName);
                Result.PropertyChanged -= ThrowError;
                throw new WorkflowAbortException();
            }
        }

        private static void WriteToLog(string log)
        {
            try
            {
                Logger.Log.Info(log);
            }
            catch { }
        }
    }
}
