/*
 * Holds one built-in test definition as read from the database, plus the live state of a run of
 * that test. A loader sets the raw string columns, such as the JSON texts. EndInit then calls
 * Init, which parses them into typed lists and derives BITInputTimeout and GSMTypeEnum. During a
 * run, received errors, warnings, the received error group and suggested actions build up on the
 * object. Clear wipes that run state so the same definition can run again, and the copy
 * constructor gives a separate instance. Until Init runs, the typed lists keep whatever the
 * constructor gave them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infra.Dialog;
using Infra.DatabaseObjects;
using Infra.General_Classes;
using Infra.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Infra.Testing
{
    /// <summary>
    /// Implements ISupportInitialize so that a loader wrapping member assignment in
    /// BeginInit/EndInit gets Init run automatically once all columns are set.
    /// </summary>
    [Serializable]
    public class BIT : ISupportInitialize
    {
        /// <summary>
        /// Init also uses this value as the multiplier for the timeout input: a stored input value
        /// of 20 becomes a BITInputTimeout of 20 * 50 = 1000.
        /// </summary>
        public const int SMART_TEST_MAX_INPUT_PARAM = 50;
        public const int SMART_TEST_MAX_OUTPUT_PARAM = 100;
        private bool testPassed;

        //Member from DB
        public List<int> RobotConfigurationList;
        /// <summary>
        /// Init replaces this whole list when UserMessages holds JSON; Clear keeps the messages and
        /// only rewinds each one's LastInternalCommandID.
        /// </summary>
        public List<BITUserMessage> UserMessageList;
        public List<BITTestStages> BITTestStages;
        public List<BITResultsDefinition> BITResultsDefinitionList;
        /// <summary>
        /// Left null by the default constructor and by Init; the copy constructor shares the
        /// source's list instead of copying it.
        /// </summary>
        public List<ITestParamResult> BITResults;

        public bool TestPassed
        {
            get
            {
                return testPassed;
            }
            set
            {
                testPassed = value;
            }
        }
        /// <summary>
        /// After Init every entry has value 0, since the OutputParameters JSON supplies names only.
        /// </summary>
        public List<NameValue> OutputParametersList { get; set; }
        public List<NameValue> InputParametersList { get; set; }
        public List<IDMessage> ErrorMessageList { get; set; }
        public List<ErrorGroup> BITErrorGroupList { get; set; }
        public List<BITCobotCommand> CobotCommandList { get; set; }

        // Recived Messages
        public List<IDMessage> RecivedErrors { get; set; }      // save all recived messages
        public int RecivedWarningsID;                           // used only for inform the user on the current warnings (high priority)
        /// <summary>
        /// Defaults to true in the default constructor; Init does not change it.
        /// </summary>
        public bool IsSmartTest;
        public string RecivedErrorCode { get; set; }
        public List<TestSuggestedAction> SuggestedActions { get; set; }
        public ulong RecivedErrorID { get; set; }               // sum of all recived ErrorsID - use by bit grading

        public bool TestStoped { get; set; }
        /// <summary>
        /// After Init this is the same list object as InputParametersList, so an edit through
        /// either name shows in both; the copy constructor instead fills it with its own copies.
        /// </summary>
        public List<NameValue> Actual_input_parameters { get; set; }


        //Local Varibles
        public int BITInputTimeout; //In ms
        /// <summary>
        /// Per-instance settings used for every JSON column parsed in Init; a copied BIT gets fresh
        /// settings from this initializer rather than the source's.
        /// </summary>
        private JsonSerializerSettings JsonSettings = new JsonSerializerSettings { Formatting = Newtonsoft.Json.Formatting.None, ContractResolver = new DictionaryAsArrayResolver() };

        // Vars used by the UI Form
        public ErrorGroup RecivedErrorGroup;
        /// <summary>
        /// Clear does not reset these, and the copy constructor does not carry them over, so a copy
        /// starts them all at 0.
        /// </summary>
        public int State, LastState, Stage, FailStage, MessageID, LastMessageID;
        public bool TestFinished, TestAlreadyActive;
        public TimeSpan remaningTime;
        /// <summary>
        /// The copy constructor copies the pairs into a new dictionary; Clear leaves it unchanged.
        /// </summary>
        public Dictionary<int, int> Params_to_change;

        #region DB_fields 

        public int Bitid
        {
            get { return bitid; }
            set { bitid = value; }
        }
        /// <summary>
        /// The copy constructor carries over Robot but not this integer, and none of the raw string
        /// columns below.
        /// </summary>
        public int RobotType
        {
            get { return robotType; }
            set { robotType = value; }
        }
        public RobotType Robot
        {
            get { return robot; }
            set { robot = value; }
        }
        public int Bitnumber
        {
            get { return bitnumber; }
            set { bitnumber = value; }
        }
        /// <summary>
        /// Raw database text that Init turns into RobotConfigurationList through a GlobalFunctions
        /// helper on every call.
        /// </summary>
        public string RobotConfiguration
        {
            get { return robotConfiguration; }
            set { robotConfiguration = value; }
        }
        public string TestName
        {
            get { return testName; }
            set { testName = value; }
        }
        /// <summary>
        /// JSON array of NameValue objects; when it is null or empty, Init keeps the current
        /// InputParametersList.
        /// </summary>
        public string InputParameters
        {
            get { return inputParameters; }
            set { inputParameters = value; }
        }
        /// <summary>
        /// JSON array of plain strings, each one becoming an output entry with that name and value
        /// 0.
        /// </summary>
        public string OutputParameters
        {
            get { return outputParameters; }
            set { outputParameters = value; }
        }
        public string ErrorMessages
        {
            get { return errorMessages; }
            set { errorMessages = value; }
        }
        public string UserMessages
        {
            get { return userMessages; }
            set { userMessages = value; }
        }
        public string BitresultsDefinition
        {
            get { return bitresultsDefinition; }
            set { bitresultsDefinition = value; }
        }
        public string BiterrorGroup
        {
            get { return biterrorGroup; }
            set { biterrorGroup = value; }
        }
        public string ErrorPreamble
        {
            get { return errorPreamble; }
            set { errorPreamble = value; }
        }
        /// <summary>
        /// Read as an index into the parsed InputParametersList; an index outside that list makes
        /// Init throw ArgumentOutOfRangeException.
        /// </summary>
        public int? BitinputTimeoutIndex
        {
            get { return bitinputTimeoutIndex; }
            set { bitinputTimeoutIndex = value; }
        }
        public string CobotCommands
        {
            get { return cobotCommands; }
            set { cobotCommands = value; }
        }
        /// <summary>
        /// Init casts this straight to GSMType, so a number with no matching enum member is still
        /// stored as that number.
        /// </summary>
        public int? Gsmtype
        {
            get { return gsmtype; }
            set { gsmtype = value; }
        }
        public GSMType GSMTypeEnum
        {
            get { return gSMTypeEnum; }
            set { gSMTypeEnum = value; }
        }
        /// <summary>
        /// Parsed into the BITTestStages list by Init.
        /// </summary>
        public string Bitstages
        {
            get { return bitstages; }
            set { bitstages = value; }
        }
        #endregion

        #region Ctors
        /// <summary>
        /// Gives every collection an empty instance so callers can iterate it before Init;
        /// BITResults and the raw string columns stay null.
        /// </summary>
        public BIT()
        {
            RobotConfigurationList = new List<int>();
            Actual_input_parameters = new List<NameValue>();
            InputParametersList = new List<NameValue>();
            OutputParametersList = new List<NameValue>();
            ErrorMessageList = new List<IDMessage>();
            BITErrorGroupList = new List<ErrorGroup>();
            ErrorPreamble = "";
            UserMessageList = new List<BITUserMessage>();
            BITTestStages = new List<BITTestStages>();
            BITResultsDefinitionList = new List<BITResultsDefinition>();
            Params_to_change = new Dictionary<int, int>();
            RecivedErrors = new List<IDMessage>();
            RecivedErrorID = 0;
            RecivedWarningsID = 0;
            IsSmartTest = true;
            TestPassed = false;
            TestStoped = false;
            TestAlreadyActive = false;
            RecivedErrorGroup = new ErrorGroup();
            SuggestedActions = new List<TestSuggestedAction>();
            RecivedErrorCode = "";
            CobotCommandList = new List<BITCobotCommand>();
        }

        /// <summary>
        /// Deep-copies the input, output and actual parameter lists, error messages, user messages,
        /// stages and received errors element by element. RobotConfigurationList,
        /// BITResultsDefinitionList and Params_to_change go into new containers holding the same
        /// elements. BITErrorGroupList, RecivedErrorGroup, SuggestedActions, CobotCommandList and
        /// BITResults are shared with the source, so changes to them show in both objects.
        /// </summary>
        public BIT(BIT bit)
        {
            try
            {
                // With a null source, the result has the same values as a freshly built default
                // BIT.
                if (bit == null)
                    bit = new BIT();
                Bitid = bit.Bitid;
                Robot = bit.Robot;
                RobotConfigurationList = new List<int>(bit.RobotConfigurationList);
                Bitnumber = bit.Bitnumber;
                TestName = bit.TestName;
                ErrorPreamble = bit.ErrorPreamble;
                Actual_input_parameters = new List<NameValue>();
                foreach (NameValue nv in bit.Actual_input_parameters)
                {
                    Actual_input_parameters.Add(new NameValue(nv.Name, nv.Value));
                }
                InputParametersList = new List<NameValue>();
                foreach (NameValue nv in bit.InputParametersList)
                {
                    InputParametersList.Add(new NameValue(nv.Name, nv.Value));
                }
                OutputParametersList = new List<NameValue>();
                foreach (NameValue nv in bit.OutputParametersList)
                {
                    OutputParametersList.Add(new NameValue(nv.Name, nv.Value));
                }
                ErrorMessageList = new List<IDMessage>();
                foreach (IDMessage id_msg in bit.ErrorMessageList)
                {
                    ErrorMessageList.Add(new IDMessage(id_msg.ID, id_msg.Message));
                }
                UserMessageList = new List<BITUserMessage>();
                foreach (BITUserMessage bit_msg in bit.UserMessageList)
                {
                    // LastInternalCommandID is not passed, so every copied message starts with it
                    // at 0, as the BITUserMessage constructor sets it.
                    UserMessageList.Add(new BITUserMessage(bit_msg.Message_id, bit_msg.Message, bit_msg.Image_path, bit_msg.OK_button_text, bit_msg.Cancel_button_text, bit_msg.Show_message, bit_msg.InternalCommandID));
                }
                BITTestStages = new List<BITTestStages>();
                foreach (BITTestStages stage in bit.BITTestStages)
                {
                    BITTestStages.Add(new BITTestStages(stage.Stage, stage.TimeoutInputIndex));
                }
                BITErrorGroupList = bit.BITErrorGroupList;
                // A new list, but holding the same BITResultsDefinition objects, so editing one
                // definition also changes the source.
                BITResultsDefinitionList = new List<BITResultsDefinition>(bit.BITResultsDefinitionList);
                Params_to_change = new Dictionary<int, int>(bit.Params_to_change);
                RecivedErrors = new List<IDMessage>();
                foreach (IDMessage id_msg in bit.RecivedErrors)
                {
                    RecivedErrors.Add(new IDMessage(id_msg.ID, id_msg.Message));
                }
                RecivedErrorID = bit.RecivedErrorID;
                RecivedWarningsID = bit.RecivedWarningsID;
                IsSmartTest = bit.IsSmartTest;
                TestPassed = bit.TestPassed;
                RecivedErrorGroup = bit.RecivedErrorGroup;
                SuggestedActions = bit.SuggestedActions;
                RecivedErrorCode = bit.RecivedErrorCode;
                BITInputTimeout = bit.BITInputTimeout;
                TestStoped = bit.TestStoped;
                TestAlreadyActive = bit.TestAlreadyActive;
                CobotCommandList = bit.CobotCommandList;
                GSMTypeEnum = bit.GSMTypeEnum;
                BITResults = bit.BITResults;
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Init the lists and object after loading from DB
        /// </summary>
        public void Init()
        {
            // Unlike the JSON columns below, this step has no emptiness check, so the list is
            // rebuilt from RobotConfiguration on every call.
            RobotConfigurationList = GlobalFunctions.Convert_db_string_format_to_List_int(RobotConfiguration);
            if (!String.IsNullOrEmpty(InputParameters))
                InputParametersList = JsonConvert.DeserializeObject<List<NameValue>>(this.InputParameters, JsonSettings);
            // Assigns the same list rather than a copy, even when InputParameters was empty and
            // the earlier list was kept.
            Actual_input_parameters = InputParametersList;
            if (!String.IsNullOrEmpty(OutputParameters))
            {
                List<string> outputParams = JsonConvert.DeserializeObject<List<string>>(this.OutputParameters, this.JsonSettings);
                // For example, the JSON ["a","b"] gives two entries, a=0 and b=0.
                OutputParametersList = outputParams.Select(name => new NameValue(name, 0)).ToList();
            }
            if (!String.IsNullOrEmpty(ErrorMessages))
                ErrorMessageList = JsonConvert.DeserializeObject<List<IDMessage>>(ErrorMessages, JsonSettings);
            if (!String.IsNullOrEmpty(UserMessages))
                UserMessageList = JsonConvert.DeserializeObject<List<BITUserMessage>>(UserMessages, JsonSettings);
            if (!String.IsNullOrEmpty(Bitstages))
                BITTestStages = JsonConvert.DeserializeObject<List<BITTestStages>>(Bitstages, JsonSettings);
            if (!String.IsNullOrEmpty(BitresultsDefinition))
                BITResultsDefinitionList = JsonConvert.DeserializeObject<List<BITResultsDefinition>>(BitresultsDefinition, JsonSettings);
            if (!String.IsNullOrEmpty(BiterrorGroup))
                BITErrorGroupList = JsonConvert.DeserializeObject<List<ErrorGroup>>(BiterrorGroup, JsonSettings);
            // Must come after the InputParameters parse, because it reads that list: an index of 2
            // whose entry holds 20 sets BITInputTimeout to 20 * 50 = 1000.
            if (this.BitinputTimeoutIndex.HasValue)
                BITInputTimeout = InputParametersList[this.BitinputTimeoutIndex.Value].Value * BIT.SMART_TEST_MAX_INPUT_PARAM;
            if (!String.IsNullOrEmpty(CobotCommands))
                CobotCommandList = JsonConvert.DeserializeObject<List<BITCobotCommand>>(CobotCommands, JsonSettings);
            if (this.Gsmtype.HasValue)
                GSMTypeEnum = (GSMType)this.Gsmtype.Value;
        }


        /// <summary>
        /// Resets the per-run received data and flags. It leaves the lists parsed by Init,
        /// Params_to_change, Actual_input_parameters and the UI state fields as they are.
        /// </summary>
        public void Clear()
        {
            RecivedErrors = new List<IDMessage>();
            RecivedErrorID = 0;
            RecivedWarningsID = 0;
            TestPassed = false;
            TestStoped = false;
            TestAlreadyActive = false;
            // Only Init computes this from the input parameters, so it stays 0 after Clear until
            // Init runs again.
            BITInputTimeout = 0;
            RecivedErrorGroup = new ErrorGroup();
            SuggestedActions = new List<TestSuggestedAction>();
            RecivedErrorCode = "";
            // Rewinds each user message's command tracking while keeping its text, image and
            // buttons.
            foreach (BITUserMessage msg in UserMessageList)
            {
                msg.LastInternalCommandID = 0;
            }
        }


        /// <summary>
        /// Projects the received errors to their message text, in list order, into a new list; it
        /// returns an empty list when no error was received.
        /// </summary>
        public List<String> GetErrorMessages()
        {
            List<string> strList = new List<string>();
            strList = RecivedErrors.Select(err => err.Message).ToList();
            return strList;
        }

        #region Interfaces

        /// <summary>
        /// Nothing has to be prepared before the loader sets members; all the work happens when
        /// EndInit runs.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// A BIT loaded from the database or the web service is finished by Init.
        /// </summary>
        public void EndInit()
        {
            Init();
        }

        #endregion Interfaces

        #region MemberToClean
        /// <summary>
        /// Backing fields for the database properties above, with no logic beyond get and set.
        /// </summary>
        private int bitid;
        private int robotType;
        private RobotType robot;
        private int bitnumber;
        private string robotConfiguration;
        private string testName;
        private string inputParameters;
        private string outputParameters;
        private string errorMessages;
        private string userMessages;
        private string bitresultsDefinition;
        private string biterrorGroup;
        private string errorPreamble;
        private int? bitinputTimeoutIndex;
        private string cobotCommands;
        private int? gsmtype;
        private GSMType gSMTypeEnum;
        private string bitstages;
        #endregion MemberToClean
    }
}
