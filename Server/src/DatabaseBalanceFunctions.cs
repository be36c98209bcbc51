/*
 * Fills the shared lists in DataStore with reference data read from a local document store. The
 * store acts as a cache of relational tables and is rebuilt for any table whose stored hash no
 * longer matches the source. Every public Balance method passes a collection name, a relational
 * accessor and a target list to BalanceDBCollectionDocument, then links the loaded objects to
 * other lists or publishes an event. The linking steps read lists filled by other Balance calls,
 * so call order matters. Tests, devices and suggested actions must load before test commands, and
 * commands before their params. Software versions must load before their history, system view
 * parameters before categories, and cobot commands and suggested actions before BIT. The
 * translation table must load before robot messages.
 */
using Infra;
using Infra.DatabaseObjects;
using Infra.Dialog;
using Infra.Exceptions;
using Infra.GlobalVariables;
using Infra.Information;
using Infra.Interfaces;
using Infra.RobotObjects;
using Infra.SystemViem;
using Infra.Testing;
using Infra.Translation;
using Server.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using AutoMapper;
using DTO;
using Server.Events;


namespace Server
{
    /// <summary>
    /// Static holder whose members all work on the static state below and on the DataStore lists,
    /// so no instance is ever created.
    /// </summary>
    public static class DatabaseBalanceFunctions
    {
        /// <summary>
        /// When false, each balance only reads the document cache; it never checks hashes, never
        /// rebuilds, and never throws for an empty result.
        /// </summary>
        public static bool IsOnline = false;
        /// <summary>
        /// When true, balancing stops after reading the cache even if IsOnline is set, the same as
        /// being offline.
        /// </summary>
        public static bool GetTablesOnly = false;
        /// <summary>
        /// In-memory copy of the "HashTable" collection: one HashStruct per cached collection name,
        /// holding the source hash the cache was last built from.
        /// </summary>
        private static List<HashStruct> _hashList;

        /// <summary>
        /// Runs once, on first use of the class. The mapper is configured before the document API
        /// check, so mapping is set up even when no hash list can be loaded; in that case _hashList
        /// stays null.
        /// </summary>
        static DatabaseBalanceFunctions()
        {
            ConfigureAutoMapper();

            if (DatabaseAccessors.DocumentDataBaseAPI == null)
            {
                Logger.Log.Warn("Doc API not inited!");
                return;
            }

            try
            {
                _hashList = DatabaseAccessors.DocumentDataBaseAPI.LoadDocuments<HashStruct>("HashTable");
            }
            catch
            {
                // If the stored hash records cannot be loaded, the whole hash collection is
                // dropped and the list starts empty. With no stored hash, every collection then
                // counts as stale and is rebuilt on its next online balance.
                DatabaseAccessors.DocumentDataBaseAPI.DeleteCollection("HashTable");
                _hashList = new List<HashStruct>();
            }
        }

        /// <summary>
        /// Writes the new source hash for one collection. It updates the existing record when there
        /// is one and inserts a new one otherwise. It then reloads the full list so _hashList
        /// matches what the store now holds.
        /// </summary>
        private static void UpdateHash(string collectionName, HashStruct localHash, string hash)
        {
            if (localHash != null)
            {
                localHash.Hash = hash;
                DatabaseAccessors.DocumentDataBaseAPI.UpsertDocument("HashTable", localHash);
            }
            else
            {
                DatabaseAccessors.DocumentDataBaseAPI.InsertDocument("HashTable", new HashStruct { Hash = hash, Name = collectionName });
            }
            _hashList = DatabaseAccessors.DocumentDataBaseAPI.LoadDocuments<HashStruct>("HashTable");
        }

        /// <summary>
        /// Loads the cached documents of type T2 and maps each into a T1 added to the caller's
        /// list. When online, it compares the source table hash with the stored one and rebuilds
        /// the cache from the relational table if they differ. It throws if the list is still empty
        /// at the end. T1's direct base class must have a public constructor taking one DataRow,
        /// because that is how cache documents are built during a rebuild. columnToHash is passed
        /// unchanged to the hash query.
        /// </summary>
        private static void BalanceDBCollectionDocument<T1, T2>(string collectionName, IDataBaseAPI dbAccessor, ref List<T1> collection, string columnToHash = null)
        {
            // The list object is cleared and refilled rather than replaced, so code already
            // holding the DataStore list sees the new contents.
            collection.Clear();

            try
            {
                var mydtest = DatabaseAccessors.DocumentDataBaseAPI.LoadDocuments<T2>(collectionName);
                foreach (T2 objBase in mydtest)
                {
                    // System view categories bypass the mapper and are built through the
                    // SystemViewCategory constructor. Convert.ChangeType returns the object
                    // unchanged because it already has the target type, so it works only as a cast
                    // to T1. This branch runs only when reading the cache, not after a rebuild.
                    if (objBase is SystemViewCategoryBase)
                    {
                        var item = (T1)Convert.ChangeType(new SystemViewCategory(objBase as SystemViewCategoryBase), typeof(Infra.SystemViem.SystemViewCategory));
                        // EndInit lets an object that implements ISupportInitialize finish its
                        // setup once all mapped properties are filled.
                        if (item is ISupportInitialize) (item as ISupportInitialize).EndInit();
                        collection.Add(item);
                        continue;
                    }
                    var tReal = _objectMapper.Map<T2, T1>(objBase);
                    if (tReal is ISupportInitialize) (tReal as ISupportInitialize).EndInit();
                    collection.Add(tReal);
                }

            }
            catch (Exception)
            {
                // Any failure while reading or mapping the cache, including a missing mapper
                // entry, leaves the list empty. When online, an empty list forces a rebuild below.
                collection.Clear();
            }

            // Offline and tables-only runs end here with whatever the cache gave, even an empty
            // list, so the empty-list check below is skipped.
            if (!IsOnline || GetTablesOnly) return;

            var hash = dbAccessor.GetHashFromTable(collectionName, columnToHash);

            // SingleOrDefault throws if two hash records share a collection name, so names must
            // stay unique in the hash collection.
            var localHash = _hashList.SingleOrDefault(x => x.Name == collectionName);

            // Rebuilds when there is no stored hash, when the hashes differ, or when the cache
            // gave nothing. For example, a stored hash "A" against a source hash "B" rebuilds.
            // Equal hashes with an empty list also rebuild, which covers a cache that failed to
            // load.
            if (localHash == null || hash != localHash.Hash || collection.Count == 0)
            {
                // Passing null as the second argument reads the whole table.
                var RawTable = dbAccessor.GetTable(collectionName, null);
                var objList = new List<object>();

                foreach (DataRow row in RawTable.Rows)
                {
                    // Each row becomes an instance of T1's base class, built through its
                    // constructor that takes one DataRow. These are the objects written to the
                    // document cache.
                    var obj = Activator.CreateInstance(typeof(T1).BaseType, new object[] { row });
                    objList.Add(obj);
                }

                // The collection is deleted and then refilled as a whole, so no documents from the
                // old table are left behind.
                DatabaseAccessors.DocumentDataBaseAPI.DeleteCollection(collectionName);
                DatabaseAccessors.DocumentDataBaseAPI.InsertMany(collectionName, objList, true);

                // The hash is written only after the insert succeeds. If the insert throws, the
                // old or missing hash stays, and the next online balance tries the rebuild again.
                UpdateHash(collectionName, localHash, hash);

                // The list is rebuilt from what was just stored, not from objList, so it holds
                // exactly what the cache now contains. This pass maps every type through the
                // mapper, including system view categories.
                collection.Clear();
                var tempList = DatabaseAccessors.DocumentDataBaseAPI.LoadDocuments<T2>(collectionName);
                foreach (T2 obj in tempList)
                {
                    var tReal = _objectMapper.Map<T2, T1>(obj);
                    if (tReal is ISupportInitialize) (tReal as ISupportInitialize).EndInit();
                    collection.Add(tReal);
                }
            }


            // Reached only when online and not tables-only. An empty list after both the cache
            // read and any rebuild counts as a failure for this collection, and the exception
            // carries its name.
            if (collection.Count() == 0)
            {
                throw new DatabaseValidaionException("error in " + collectionName);
            }

        }

        /// <summary>
        /// Each Balance method below fills one DataStore list from the named collection. The
        /// accessor passed chooses which relational source is hashed and read during a rebuild.
        /// </summary>
        public static void BalanceRobotConfigurationData()
        {
            BalanceDBCollectionDocument<RobotConfiguration, RobotConfigurationBase>("RobotConfiguration", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.RobotConfigurations);
            
        }

        public static void BalanceRobotMessagesData()
        {
            BalanceDBCollectionDocument<RobotMessage, RobotMessageBase>("RobotMessages", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.RobotMessages);
            // Translation runs against the dictionary built by BalanceTranslationTable. If that
            // has not run yet, messages keep their loaded text.
            TranslateRobotMessages();
        }

        /// <summary>
        /// Replaces both text fields of every robot message with their translated forms. It does
        /// nothing when the translation dictionary is null or empty.
        /// </summary>
        private static void TranslateRobotMessages()
        {
            if (DataStore.TranslationDictionary == null || DataStore.TranslationDictionary.Count == 0)
                return;

            foreach (RobotMessage message in DataStore.RobotMessages)
            {
                message.Message = TranslationHelper.Translate(message.Message);
                message.MessageDetailed = TranslationHelper.Translate(message.MessageDetailed);
            }
        }

        public static void BalanceRobotModelsData()
        {
            BalanceDBCollectionDocument<RobotModel, RobotModelBase>("RobotModel", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.RobotModels);
        }

        public static void BalanceOperationZonesAreaData()
        {
            BalanceDBCollectionDocument<OperationZonesArea, OperationZonesAreaBase>("OperationZonesArea", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.AllZonesAreas);
        }

        public static void BalanceSoftwareVersionData()
        {
            // The collection is named "SoftwareVersionNew" even though the list and types use
            // SoftwareVersion.
            BalanceDBCollectionDocument<SoftwareVersion, SoftwareVersionBase>("SoftwareVersionNew", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.SoftwareVersions);
            // Subscribers receive the freshly loaded version list; the event's second argument is
            // null here.
            Manager.Publish(new SoftwareVersionEvent(DataStore.SoftwareVersions, null), false);
        }

        public static void BalanceSoftwareVersionsHistoryData()
        {
            BalanceDBCollectionDocument<SoftwareVersionHistory, SoftwareVersionHistoryBase>("SoftwareVersionsHistory", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.SoftwareVersionsHistory);
            // The history is copied onto DataStore.SoftwareVersions, so versions must already be
            // balanced; versions loaded later get none of these fields.
            UpdateVersionHistory();
        }

        /// <summary>
        /// For each software version, copies the build details from the history entry that has the
        /// same SoftwareVersionHistoryID. Versions with no matching entry keep their values.
        /// </summary>
        private static void UpdateVersionHistory()
        {
            foreach (var software_version in DataStore.SoftwareVersions)
            {
                // Find returns the first match, so only one history entry per id is ever used.
                var history = DataStore.SoftwareVersionsHistory.Find(sv => sv.SoftwareVersionHistoryID == software_version.SoftwareVersionHistoryID);

                if (history != null)
                {
                    software_version.SoftwareVersionPath = history.SoftwareVersionPath;
                    software_version.SoftwareVersionRelease = history.SoftwareVersionReleaseID;
                    software_version.SoftwareVersionTest = history.SoftwareVersionTestID;
                    software_version.RomCRC = history.ROMCRC;
                    software_version.CPUMemorySize = history.CPUMemorySize;
                    software_version.MonitorVersion = history.MonitorVersion;
                    software_version.UIVersion = history.UIVersion;
                    software_version.ControllerBootloaderVersion = history.ControllerBootloaderVersion;
                    software_version.UIBootloaderVersion = history.UIBootloaderVersion;
                    software_version.IncludeNewEEproms = history.VersionIncludeNewEeproms;
                }
                else
                {
                    // A missing history entry is only logged at debug level; nothing is thrown.
                    Logger.Log.DebugFormat("software_version missed item {0}", software_version.SoftwareVersionHistoryID);
                }
            }
        }

        public static void BalanceDebugParametersyData()
        {
            BalanceDBCollectionDocument<RobotDebugParam, RobotDebugParamBase>("DebugParameters", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.RobotDebugParamList);
        }

        public static void BalanceBITSuggestedActionData()
        {
            BalanceDBCollectionDocument<TestSuggestedAction, TestSuggestedActionBase>("BITSuggestedAction", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.BITSuggestedActionsList);
        }

        public static void BalanceTestHashtagsData()
        {
            BalanceDBCollectionDocument<TestHashTag, TestHashTagBase>("TestHashtags", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.TestHashTags);
        }

        public static void BalanceDevicesData()
        {
            BalanceDBCollectionDocument<TestDevice, TestDeviceBase>("Devices", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.TestDeviceList);
        }

        public static void BalanceCobotCommandsData()
        {
            BalanceDBCollectionDocument<CobotCommand, CobotCommandBase>("CobotCommands", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.CobotCommandList);
            Manager.Publish(new CobotCommandEvent(DataStore.CobotCommandList), false);
        }

        public static void BalanceTestData()
        {
            BalanceDBCollectionDocument<Infra.Testing.Test, TestBase>("Test", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.TestList);
        }

        public static void BalanceUserTestData()
        {
            BalanceDBCollectionDocument<UserTest, UserTestBase>("UserTest", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.UserTestsList);

            // Depends on DataStore.TestList already being filled.
            UpdateTestWithUserTest();
        }

        /// <summary>
        /// Copies each user test's unavailable connection type onto the test with the same id. When
        /// several user tests share a test id, the last one processed wins. User tests with no
        /// matching test are ignored.
        /// </summary>
        private static void UpdateTestWithUserTest()
        {
            foreach (var user in DataStore.UserTestsList)
            {
                var test = DataStore.TestList.Find(t => t.TestId == user.TestID);
                if (test != null)
                {
                    test.UnavailableConnectionType = user.TestUnavailableConnectionType;
                }
            }
        }

        public static void BalanceTestCommandData()
        {
            BalanceDBCollectionDocument<TestCommand, TestCommandBase>("TestCommand", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.TestCommandList);

            // Needs TestList, TestDeviceList and BITSuggestedActionsList to be filled first,
            // because each command is linked to those lists here.
            UpdateTestWithTestCommand();
        }

        /// <summary>
        /// Attaches each loaded test command to its test: it resolves the command's device, fills
        /// the command's error groups, and then puts the command into the test's command list.
        /// </summary>
        private static void UpdateTestWithTestCommand()
        {
            foreach (var command in DataStore.TestCommandList)
            {
                Infra.Testing.Test mytest = DataStore.TestList.Find(test => test.TestId == command.TestId);

                // Commands whose test is not loaded are skipped and are not attached anywhere.
                if (mytest == null)
                    continue;

                // The device is resolved by id and is null when no device matches; later code in
                // the param step reads this device.
                command.TestDevice = DataStore.TestDeviceList.Find(device => device.TestDeviceID == command.TestDeviceId);

                // The device is added to the test only if no device with the same id is already
                // there, so a device shared by several commands appears once.
                if (command.TestDevice != null && mytest.DeviceList.ToList().Find(d => d.TestDeviceID == command.TestDevice.TestDeviceID) == null)
                    mytest.DeviceList.Add(command.TestDevice);

                foreach (var errGroup in command.CommandErrorGroupList)
                {
                    foreach (var action in errGroup.SuggestedActionsID)
                    {
                        // A null suggested-action list ends only this inner loop; the group's
                        // error ids below are still processed.
                        if (DataStore.BITSuggestedActionsList == null)
                            break;
                        var suggestedAction = DataStore.BITSuggestedActionsList.Find(sa => sa.BITSuggestedActionsID == action);

                        if (suggestedAction != null)
                            errGroup.SuggestedActions.Add(suggestedAction);
                    }

                    foreach (var errID in errGroup.ErrorsID)
                    {
                        // Command error groups get placeholder messages that carry only the id
                        // with empty text, unlike BIT groups, which look their messages up.
                        errGroup.Errors.Add(new Infra.General_Classes.IDMessage(errID, ""));
                    }              
                }

                // An existing command with the same TestCommandId is replaced in place. Its
                // already-attached params move to the new object, so params balanced earlier are
                // not lost; otherwise the command is appended.
                var index = mytest.TestCommands.FindIndex(c => c.TestCommandId == command.TestCommandId);
                if (index != -1)
                {
                    command.TestCommandParams = mytest.TestCommands[index].TestCommandParams;
                    mytest.TestCommands[index] = command;
                }
                else
                {
                    mytest.TestCommands.Add(command);
                }
            }
        }

        public static void BalanceTestCommandParamsData()
        {
            BalanceDBCollectionDocument<TestCommandParam, TestCommandParamBase>("TestCommandParams", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.TestCommandParamList);

            // Params attach to commands that are already on their tests, so BalanceTestCommandData
            // must run first.
            UpdateTestCommandWithTestCommandParams();
        }

        /// <summary>
        /// Attaches each loaded param to the command in its test that has the same CommandId and
        /// LoopId. On non-host clients it also builds a typed TestResult chosen by the command's
        /// function and device. Params whose test or command is not found are dropped.
        /// </summary>
        internal static void UpdateTestCommandWithTestCommandParams()
        {
            foreach (var param in DataStore.TestCommandParamList)
            {
                var mytest = DataStore.TestList.Find(test => test.TestId == param.TestId);

                if (mytest == null)
                    continue;

                // Commands are matched by CommandId and LoopId together, not by TestCommandId.
                var command = mytest.TestCommands.Find(cmd => cmd.CommandId == param.CommandId && cmd.LoopId == param.LoopId);

                if (Infra.GlobalVariables.ClientData.Client == ClientType.tTrak7Host) //All params are imported, regardless of TestLocation (identical with the host)
                {
                    // On the host the param is appended with no TestResult and no check for an
                    // existing param with the same id.
                    if (command != null) command.TestCommandParams.Add(param);
                }
                else if (command != null)
                {
                    try
                    {
                        // The result defaults to an untyped object result. It stays that way for
                        // command functions, procedures, message names and device types not
                        // matched below.
                        param.TestResult = new TestResult<object>(command.CommandName + " " + param.ParamName);
                        switch (command.CommandFunction)
                        {
                            case CommandFunctions.Query:
                                param.TestResult = new TestResult<Infra.TestState>(command.CommandName + " " + param.ParamName);
                                break;
                            case CommandFunctions.Dialog:
                            case CommandFunctions.ScanQR:
                                param.TestResult = new TestResult<DialogsUserButton>(command.CommandName + " " + param.ParamName);
                                break;
                            case CommandFunctions.BoardProgram:
                                {
                                    // The command's ApimessageId is read as a board programming
                                    // procedure. Unlisted procedures fall to the bool result at
                                    // the default case.
                                    var command_id = (TestingProcedures)command.ApimessageId;

                                    switch (command_id)
                                    {
                                        case TestingProcedures.VerifyRomChecksum:
                                        case TestingProcedures.GetSerial:
                                            param.TestResult = new TestResult<string>(command.CommandName + " " + param.ParamName);
                                            break;
                                        case TestingProcedures.EraseBoardFlash:
                                        case TestingProcedures.LoadBootloader:
                                        case TestingProcedures.SendProgramFile:
                                        case TestingProcedures.ReadBoardFlashLine:
                                        case TestingProcedures.WriteBoardFlashLine:
                                        case TestingProcedures.ResetTheHardware:
                                        case TestingProcedures.SetBoardAddress:
                                        case TestingProcedures.WriteTheEepromValues:
                                        case TestingProcedures.ReadTheEpParameters:
                                        case TestingProcedures.EnablingSwdProgram:
                                        case TestingProcedures.NextRobotconfigurationSettings:
                                        case TestingProcedures.NextLine:
                                        case TestingProcedures.EpromParamValuesAndWrite:
                                        case TestingProcedures.EnablePowerServiceCharger:
                                        case TestingProcedures.GetRadarReading:
                                        case TestingProcedures.ConfigureRadar:
                                            param.TestResult = new TestResult<bool>(command.CommandName + " " + param.ParamName);
                                            break;
                                        case TestingProcedures.RetrieveCpuIdAndMemoryBoardSize:
                                        case TestingProcedures.GetFakeButtonValue:
                                        case TestingProcedures.GetCPUMemoryInformation:
                                        case TestingProcedures.GetCPUVoltagePowerSupply:
                                            // Only double results receive MinValue and MaxValue;
                                            // the other result types take just the display name.
                                            param.TestResult = new TestResult<double>(command.CommandName + " " + param.ParamName, param.MinValue, param.MaxValue);
                                            break;
                                        default:
                                            param.TestResult = new TestResult<bool>(command.CommandName + " " + param.ParamName);
                                            break;
                                    }
                                    break;
                                }
                            case CommandFunctions.WriteRead:
                                {
                                    // This reads the command's device. If no device was resolved,
                                    // this line throws, and the empty catch below keeps the object
                                    // result with no mask or black list applied.
                                    switch (command.TestDevice.DeviceType)
                                    {
                                        case DeviceType.Robot:
                                        case DeviceType.Robot2:
                                            {
                                                // The message name comes from the API message id
                                                // together with the device and robot type. Names not
                                                // listed leave the object result in place.
                                                switch (Manager.Get_api_message_id(command.ApimessageId, command.TestDevice.DeviceType, command.TestDevice.RobotType))
                                                {
                                                    case "Bit":
                                                    case "Drive_navigation":
                                                    case "drive_motor":
                                                    case "Mow_motor":
                                                    case "Eeprom_param_set":
                                                    case "Factory_default":
                                                    case "Fake_button_press":
                                                    case "Sleep":
                                                    case "Reset":
                                                    case "Charge_exit":
                                                    case "Menu_place_set":
                                                        param.TestResult = new TestResult<bool>(command.CommandName + " " + param.ParamName);
                                                        break;
                                                    case "special_information":
                                                    case "Telemetry":
                                                    case "Miscellaneous":
                                                    case "A2d":
                                                    case "Eeprom_param_get":
                                                    case "Eeprom_param_get_default":
                                                    case "Automatic_operation":
                                                    case "Robot_configuration":
                                                        param.TestResult = new TestResult<double>(command.CommandName + " " + param.ParamName, param.MinValue, param.MaxValue);
                                                        break;
                                                    case "Eeprom_string_get":
                                                    case "eeprom_string_set":
                                                        param.TestResult = new TestResult<string>(command.CommandName + " " + param.ParamName);
                                                        break;
                                                }

                                                break;
                                            }
                                        case DeviceType.BLE5:
                                        case DeviceType.ANT:
                                            param.TestResult = new TestResult<bool>(command.CommandName + " " + param.ParamName);
                                            break;
                                        case DeviceType.Bluetooth:
                                        case DeviceType.Analyser:
                                        case DeviceType.PC:
                                            param.TestResult = new TestResult<double>(command.CommandName + " " + param.ParamName, param.MinValue, param.MaxValue);
                                            break;
                                        case DeviceType.USBDevice:
                                            param.TestResult = new TestResult<double>(command.CommandName + " " + param.ParamName, param.MinValue, param.MaxValue);
                                            break;
                                        case DeviceType.Miscellaneous:
                                            {
                                                // Here the raw API message id is compared with
                                                // MiscTests values, not with message names.
                                                switch (command.ApimessageId)
                                                {
                                                    case (int)MiscTests.Special_information:
                                                    case (int)MiscTests.Telemetry:
                                                    case (int)MiscTests.Miscellaneous:
                                                    case (int)MiscTests.A2d:
                                                    case (int)MiscTests.Eeprom_Get_Parameter:
                                                    case (int)MiscTests.Eeprom_Get_DefaultParameter:
                                                    case (int)MiscTests.Automatic_operation:
                                                    case (int)MiscTests.Set_Robot_configuration:
                                                        // These Miscellaneous IDs give bool results, while
                                                        // the robot message names with the same
                                                        // meanings give double results above.
                                                        param.TestResult = new TestResult<bool>(command.CommandName + " " + param.ParamName);
                                                        break;
                                                    case (int)MiscTests.Eeprom_Get_String:
                                                    case (int)MiscTests.Eeprom_String_Set:
                                                        param.TestResult = new TestResult<string>(command.CommandName + " " + param.ParamName);
                                                        break;
                                                    case (int)MiscTests.SetSpeed:
                                                        param.TestResult = new TestResult<double>(command.CommandName + " " + param.ParamName, param.MinValue, param.MaxValue);
                                                        break;
                                                }
                                                break;
                                            }
                                        case DeviceType.PeriPcb:
                                            // PeriPcb devices keep the untyped object result.
                                            break;
                                    }

                                    break;
                                }
                        }

                        // The input mask and black list are applied to whichever result was built,
                        // including the untyped default.
                        if (param.TestResult != null)
                        {
                            param.TestResult.SetInputMask(param.InputMask);
                            param.TestResult.SetBlackList(param.BlackListList);
                        }
                    }
                    catch { }

                    // A param with the same TestCommandParamsId is replaced in place; otherwise it
                    // is appended.
                    var index = command.TestCommandParams.FindIndex(p => p.TestCommandParamsId == param.TestCommandParamsId);

                    if (index != -1)
                    {
                        command.TestCommandParams[index] = param;
                    }
                    else
                    {
                        command.TestCommandParams.Add(param);
                    }
                }
            }
        }

        public static void BalanceBITData()
        {
            BalanceDBCollectionDocument<BIT, BITBase>("BIT", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.BITList);

            // Needs BITSuggestedActionsList and CobotCommandList filled first, because both are
            // used to link the BIT entries.
            UpdateBITErrorGroup();

            // Published after linking, so listeners receive BIT entries whose groups and cobot
            // commands are already filled.
            Infra.Events.EventManager.TestingEventAggregator.GetEvent<Infra.Events.BITPropertiesEvent>().Publish(new Infra.Events.BITPropertiesEventArgs(DataStore.BITList, DataStore.BITSuggestedActionsList));
        }

        /// <summary>
        /// For each BIT entry, fills each error group's suggested actions and error messages from
        /// their ids. It also links each cobot command reference to the loaded cobot command with
        /// the same ID.
        /// </summary>
        private static void UpdateBITErrorGroup()
        {
            foreach (BIT BIT in DataStore.BITList)
            {
                foreach (var errGroup in BIT.BITErrorGroupList)
                {
                    foreach (var action in errGroup.SuggestedActionsID)
                    {
                        // A null suggested-action list ends only the action loop for this group;
                        // errors are still filled.
                        if (DataStore.BITSuggestedActionsList == null)
                            break;

                        var suggestedAction = DataStore.BITSuggestedActionsList.Find(sa => sa.BITSuggestedActionsID == action);

                        if (suggestedAction != null)
                            errGroup.SuggestedActions.Add(suggestedAction);
                    }

                    foreach (var errID in errGroup.ErrorsID)
                    {
                        // Error messages are looked up in the BIT entry's own ErrorMessageList,
                        // and ids with no match are skipped.
                        var errMsg = BIT.ErrorMessageList.Find(err => err.ID == errID);
                        if (errMsg != null)
                            errGroup.Errors.Add(errMsg);
                    }
                }

                foreach (var cobotCommand in BIT.CobotCommandList)
                {
                    var command = DataStore.CobotCommandList.Find(c => c.ID == cobotCommand.CobotCommandID);

                    // References with no matching loaded command keep their current value.
                    if (command != null)
                        cobotCommand.CobotCommand = command;
                }
            }
        }

        public static void BalanceSystemViewParametersData()
        {
            BalanceDBCollectionDocument<SystemViewParameter, SystemViewParameterBase>("SystemViewParameters", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.SystemViewParametersList);

            Manager.Publish(new SystemViewObjectsEvent(DataStore.SystemViewParametersList), false);
        }

        public static void BalanceSystemViewCategoryData()
        {
            BalanceDBCollectionDocument<SystemViewCategory, SystemViewCategoryBase>("SystemViewCategory", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.SystemViewCategories);

            // Categories are linked to SystemViewParametersList, so the parameters must be
            // balanced first.
            UpdateCategoryParametersData();
            Manager.Publish(new SystemViewCategoriesEvent(DataStore.SystemViewCategories), false);
        }

        /// <summary>
        /// Builds each category's map from parameter id to that parameter's ViewDataObjectBase. For
        /// example, ParameterIDList [3, 7] with loaded parameters 3, 5 and 7 gives keys 3 and 7. An
        /// id with no loaded parameter is left out, and ToDictionary throws if two loaded
        /// parameters share an id.
        /// </summary>
        private static void UpdateCategoryParametersData()
        {
            foreach (var category in DataStore.SystemViewCategories)
            {
                category.DictionaryParam = DataStore.SystemViewParametersList.Where(x => category.ParameterIDList.Contains(x.SystemViewParametersID))
                                                                             .ToDictionary(p => p.SystemViewParametersID, p => p.ViewDataObjectBase);
            }
        }

        public static void BalanceSystemViewPresetData()
        {
            BalanceDBCollectionDocument<SystemViewPreset, SystemViewPresetBase>("SystemViewPreset", DatabaseAccessors.ClientDataBaseAPI, ref DataStore.SystemViewPresets);
            Manager.Publish(new SystemViewPresetLoadedEvent(DataStore.SystemViewPresets), false);
        }

        public static void BalanceJalvemexUsersData()
        {
            BalanceDBCollectionDocument<JalvemexOneEdgeUser, JalvemexOneEdgeUserBase>("JalvemexUsers", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.JalvemexOneEdgeUserList);
        }

        public static void BalanceTranslationTable()
        {
            // The selected language name is passed as the column to hash. The translation table is
            // then rebuilt when the hash over that column changes.
            BalanceDBCollectionDocument<TranslationRowType, TranslationBase>("Translations", DatabaseAccessors.CommonDataBaseAPI, ref DataStore.TranslationList, GlobalVariables.Selected_language.ToString());

            UpdateTranslationValues(GlobalVariables.Selected_language);
        }

        /// <summary>
        /// Rebuilds both translation dictionaries from TranslationList for the given language. It
        /// is public, so it can switch languages without reloading the table.
        /// </summary>
        public static void UpdateTranslationValues(LanguagesType languagesType)
        {
            DataStore.Languages_dictionary.Clear();
            DataStore.TranslationDictionary.Clear();
            foreach (TranslationRowType translationRow in DataStore.TranslationList)
            {
                // The lookup key is the English text in lower case with spaces, dots and newlines
                // removed, so "Robot Ready." becomes "robotready".
                translationRow.Source_string = translationRow.English.ToLower().Replace(" ", "").Replace(".", "").Replace(Environment.NewLine, "").Trim();

                // The translated value is trimmed, and it is null when the row gives no value for
                // this language.
                var value = translationRow.GetTranslatedValue(languagesType)?.Trim();

                // Keyed by row object; if the same row appears twice, only its first value is
                // kept.
                if (!DataStore.Languages_dictionary.ContainsKey(translationRow))
                {
                    DataStore.Languages_dictionary.Add(translationRow, value);
                }

                // When several rows normalise to the same key, the first row with a non-empty
                // translation wins. Rows with an empty or null translation never enter this
                // dictionary.
                if (!DataStore.TranslationDictionary.ContainsKey(translationRow.Source_string) && !string.IsNullOrEmpty(value))
                {
                    // With the test flag set, the row's TranslationsID is stored instead of the
                    // text, so translated strings show row ids.
                    if (MachineInfo.IsZalvefenTranslationTest)
                        DataStore.TranslationDictionary.Add(translationRow.Source_string, translationRow.TranslationsID.ToString());
                    else
                        DataStore.TranslationDictionary.Add(translationRow.Source_string, value);
                }
            }
        }

        /// <summary>
        /// Built once in the static constructor and used for every Base-to-runtime mapping in this
        /// class.
        /// </summary>
        private static Mapper _objectMapper;

        /// <summary>
        /// Declares one map from each stored Base type to the runtime type used by the balancers. A
        /// type balanced without a map here makes Map throw, which the cache-read catch turns into
        /// an empty list.
        /// </summary>
        private static void ConfigureAutoMapper()
        {
            var config = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<RobotConfigurationBase, RobotConfiguration>();
                cfg.CreateMap<RobotMessageBase, RobotMessage>();
                cfg.CreateMap<RobotModelBase, RobotModel>();
                cfg.CreateMap<OperationZonesAreaBase, OperationZonesArea>();
                cfg.CreateMap<SoftwareVersionBase, SoftwareVersion>();
                cfg.CreateMap<SoftwareVersionHistoryBase, SoftwareVersionHistory>();
                cfg.CreateMap<RobotDebugParamBase, RobotDebugParam>();
                cfg.CreateMap<TestSuggestedActionBase, TestSuggestedAction>();
                cfg.CreateMap<TestHashTagBase, TestHashTag>();
                cfg.CreateMap<TestDeviceBase, TestDevice>();
                cfg.CreateMap<CobotCommandBase, CobotCommand>();
                cfg.CreateMap<TestBase, Infra.Testing.Test>();
                cfg.CreateMap<Infra.DatabaseObjects.UserTestBase, Infra.Testing.UserTest>();
                cfg.CreateMap<TestCommandBase, TestCommand>();
                cfg.CreateMap<Infra.DatabaseObjects.TestCommandParamBase, Infra.Testing.TestCommandParam>();
                cfg.CreateMap<Infra.DatabaseObjects.BITBase, Infra.Testing.BIT>();
                // ViewDataObjectBase is never set by the mapper and keeps whatever value the
                // constructed SystemViewParameter already gives it.
                cfg.CreateMap<SystemViewParameterBase, SystemViewParameter>()
                  .ForMember(dest => dest.ViewDataObjectBase, x =>
                  {
                      x.DoNotUseDestinationValue();
                      x.Ignore();
                  });

                // DictionaryParam is skipped here because UpdateCategoryParametersData fills it
                // after loading.
                cfg.CreateMap<SystemViewCategoryBase, SystemViewCategory>()
                .ForMember(dest => dest.DictionaryParam, x =>
                {
                    x.DoNotUseDestinationValue();
                    x.Ignore();
                });

                cfg.CreateMap<SystemViewPresetBase, SystemViewPreset>();
                cfg.CreateMap<JalvemexOneEdgeUserBase, JalvemexOneEdgeUser>();
                cfg.CreateMap<TranslationBase, TranslationRowType>();
                cfg.CreateMap<DTO.Read.ProductSWVersion, SoftwareVersion>();
            });

            _objectMapper = new Mapper(config);
        }

    }
}
