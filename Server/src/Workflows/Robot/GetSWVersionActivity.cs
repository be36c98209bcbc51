/*
 * Picks the software version a robot should be programmed with and returns it in a
 * GetSWVersionResult. A manual request is passed through, and is filled in from
 * DataStore.SoftwareVersions when its .rks file name is listed there. Otherwise the entry is
 * looked up by current client, project, robot type and mainboard version, and a connected robot's
 * type is re-read first. State lives in static fields that Execute resets at the start of each
 * call. ThrowError is attached to the result so that assigning any Error ends the run through
 * WorkflowAbortException, and the catch blocks turn cancellation and other exceptions into error
 * codes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Infra;
using Infra.Exceptions;
using Infra.Programming;
using Infra.RobotObjects;
using Server.Activities.Robot;
using Server.Workflows;

namespace Server.Workflows.Robot
{
    public static class GetSWVersionActivity
    {
        static Infra.RobotObjects.RobotInfoType RobotInfo;
        static Infra.Programming.GetSWVersionResult Result;
        static CancellationToken CancellationToken;
        static SoftwareVersion SoftwareVersion;

        /// <summary>
        /// robotType is used only when the robot is not connected, and softwareVersion only matters
        /// when it is non-null and Manual. The result is returned even on failure, with Error
        /// holding the first error set.
        /// </summary>
        public static Infra.Programming.GetSWVersionResult Execute(CancellationToken cancellationToken, Infra.RobotObjects.RobotInfoType robotInfo, Infra.RobotType robotType = RobotType.Unknown, SoftwareVersion softwareVersion = null)
        {
            RobotInfo = robotInfo;
            Result = new Infra.Programming.GetSWVersionResult();
            CancellationToken = cancellationToken;
            SoftwareVersion = softwareVersion;
            Logger.Log.Debug("Get SW Version Start");

            try
            {
                // From here on, the first assignment to Result.Error ends the try block.
                // ThrowError detaches itself and throws WorkflowAbortException, the matching catch
                // only logs, and that first error is what the caller sees.
                Result.PropertyChanged += ThrowError;
                if ((SoftwareVersion != null) && SoftwareVersion.Manual)
                {
                    // Manual .rks files are matched against the table by exact FileName.
                    // GetExtension includes the dot and the comparison is case-sensitive, so a
                    // ".RKS" name takes the pass-through branch.
                    if ((Path.GetExtension(SoftwareVersion.FileName) == ".rks") && (DataStore.SoftwareVersions != null) && (DataStore.SoftwareVersions.Count > 0))
                    {
                        var softwareVersionFromDB = DataStore.SoftwareVersions.Find(swv => swv.FileName == SoftwareVersion.FileName);
                        if (softwareVersionFromDB != null)
                        {
                            // A new SoftwareVersion is built from the table entry and marked
                            // manual and unforced, keeping the caller's SoftwareVersionPath so the
                            // file location supplied with the request is used.
                            Result.SoftwareVersion = new SoftwareVersion(softwareVersionFromDB);
                            Result.SoftwareVersion.Manual = true;
                            Result.SoftwareVersion.Force = false;
                            Result.SoftwareVersion.SoftwareVersionPath = SoftwareVersion.SoftwareVersionPath;
                        }
                        else
                        {
                            // The caller's own object is returned here, and its Manual and Force
                            // flags are changed in place.
                            Result.SoftwareVersion = SoftwareVersion;
                            Result.SoftwareVersion.Manual = true;
                            Result.SoftwareVersion.Force = false;
                        }
                    }
                    else
                    {
                        Result.SoftwareVersion = SoftwareVersion;
                        Result.SoftwareVersion.Manual = true;
                        Result.SoftwareVersion.Force = false;
                    }
                }
                else
                {
                    // A null or empty table is an error. Because the error aborts, the lookups
                    // below run only with a non-empty table.
                    if ((DataStore.SoftwareVersions == null) || (DataStore.SoftwareVersions.Count == 0))
                    {
                        Logger.Log.Debug(string.Format("Null SW table - {0} {1} ", DataStore.SoftwareVersions, DataStore.SoftwareVersions?.Count));
                        Result.Error = GetSWVersionResult.Errors.FailedNullSoftwareVersionTable;
                    }

                    CancellationToken.ThrowIfCancellationRequested();

                    if (RobotInfo.Connected)
                    {
                        Logger.Log.Debug(string.Format("Robot connected - {0}", RobotInfo.RobotType));

                        // Get telemetry
                        if (!GetTelemetryActivity.Execute(50))
                        {
                            Logger.Log.Debug("Get telemetry not responding");
                            Result.Error = GetSWVersionResult.Errors.FailedGetTelemetry;
                        }

                        CancellationToken.ThrowIfCancellationRequested();
                        // Get robot type
                        RobotInfo.RobotType = GetRobotTypeActivity.Execute(10);
                        if (RobotInfo.RobotType == RobotType.Unknown)
                        {
                            Logger.Log.Debug("Get robot type not responding");
                            Result.Error = GetSWVersionResult.Errors.FailedGetTelemetry;
                        }

                        CancellationToken.ThrowIfCancellationRequested();
                        // A zero mainboard version cannot be matched, so any entry is accepted.
                        // Contains of the list's own Max holds for every non-empty list, so Find
                        // returns the first entry for this client, project and type. An empty
                        // MainboardVersionsList on a matching entry makes Max throw, which ends as
                        // Errors.Unknown.
                        if (RobotInfo.Mainboard_version == 0)
                        {
                            Logger.Log.Debug(string.Format("Zero mainboard version {0}", RobotInfo.Mainboard_version));
                            Result.SoftwareVersion = DataStore.SoftwareVersions.Find(swv => ((swv.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()) && (swv.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()) && (swv.RobotType == RobotInfo.RobotType)) && swv.MainboardVersionsList.Contains(swv.MainboardVersionsList.Max()));
                        }
                        else
                        {
                            // Otherwise the entry must list this exact mainboard version; for
                            // example, a robot reporting 3 matches only an entry whose list holds
                            // 3.
                            Result.SoftwareVersion = DataStore.SoftwareVersions.Find(swv => ((swv.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()) && (swv.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()) && (swv.RobotType == RobotInfo.RobotType)) && swv.MainboardVersionsList.Contains(RobotInfo.Mainboard_version));
                        }
                        CancellationToken.ThrowIfCancellationRequested();
                    }
                    else if (robotType != RobotType.Unknown)
                    {
                        // Without a connection, the caller's robotType is used instead of a
                        // reading from the robot, with the same any-mainboard rule as the
                        // zero-version case.
                        Result.SoftwareVersion = DataStore.SoftwareVersions.Find(swv => ((swv.ClientID == Infra.GlobalVariables.ClientData.Client.GetHashCode()) && (swv.ProjectID == Infra.GlobalVariables.ClientData.Project.GetHashCode()) && (swv.RobotType == robotType)) && swv.MainboardVersionsList.Contains(swv.MainboardVersionsList.Max()));
                    }
                    else
                    {
                        Logger.Log.Debug(string.Format("Missing info {0}, {1}", robotType.ToString(), RobotInfo.Connected));
                        Result.Error = GetSWVersionResult.Errors.MissingGetSWVersionInfo;
                    }
                    // A found entry whose SoftwareVersionsID is 0 counts as not found.
                    if ((Result.SoftwareVersion == null) || (Result.SoftwareVersion.SoftwareVersionsID == 0))
                    {
                        Logger.Log.Debug("SW version not found");
                        Result.Error = GetSWVersionResult.Errors.FailedNullSoftwareVersion;
                    }
                    else
                    {
                        Logger.Log.Debug(string.Format("SW version found, ID = {0} ,Name = {1}", Result.SoftwareVersion.SoftwareVersionsID, Result.SoftwareVersion.FileName));
                    }
                    CancellationToken.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException ex)
            {
                Logger.Log.Debug("Operation Canceled. - " + ex.Message);
                // The handler is removed before Cancelled is assigned, so that assignment stays in
                // the result instead of throwing out of this catch.
                Result.PropertyChanged -= ThrowError;
                Result.Error = GetSWVersionResult.Errors.Cancelled;
            }
            catch (WorkflowAbortException ex)
            {
                // No error is set here: the handler already detached itself, and Result.Error
                // holds the code whose assignment caused the abort.
                Logger.Log.Debug(string.Format("Operation Aborted. {0} {1}", ex.CallerName, ex.CallerLine));
            }
            catch (Exception ex)
            {
                Result.PropertyChanged -= ThrowError;
                Result.Error = GetSWVersionResult.Errors.Unknown;
                Logger.Log.Debug("CheckSoftwareVersionActivity Exception: Message = " + ex.Message);
            }

            Logger.Log.Debug("Get SW Version End");
            return Result;
        }

        private static void ThrowError(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Error abort; other property notifications are ignored. Detaching
            // before throwing keeps later Error assignments in the catch blocks from throwing
            // again.
            if (e.PropertyName == "Error")
            {
                Result.PropertyChanged -= ThrowError;
                throw new WorkflowAbortException();
            }
        }

    }
}
