/*
 * Describes a group of test errors: its ID, member error IDs and messages, other groups to combine
 * with, suggested actions, priority, a user message and an error type. Four constructors build it
 * empty, as a deep copy, from a message alone, or from supplied values. BIT keeps one as
 * RecivedErrorGroup and parses a list of them from JSON into BITErrorGroupList.
 */
using Infra.General_Classes;
using System;
using System.Collections.Generic;

namespace Infra.Testing
{
    [Serializable]
    public class ErrorGroup
    {
        public enum ErrorTypeEnum
        {
            BIT, //default value [0]
            OutOfLimit,
            BelowThresholds,
            AboveThresholds,
            SpecificResults,
            Timeout,
            Canceled
        }

        public ErrorTypeEnum ErrorType;
        public int GroupID;
        public bool GroupCombination;
        public string UserMessage;
        public List<int> ErrorsID;
        public List<IDMessage> Errors;
        public List<int> GroupsToCombine;
        /// <summary>
        /// Action IDs and action objects are held separately; no constructor derives one from the
        /// other.
        /// </summary>
        public List<int> SuggestedActionsID;
        public List<TestSuggestedAction> SuggestedActions { get; set; }
        public int Priority;


        /// <summary>
        /// Starts with empty lists and ErrorType BIT, so a group built by the JSON parser through
        /// this constructor keeps non-null lists for any fields the JSON omits.
        /// </summary>
        public ErrorGroup()
        {
            GroupID = 0;
            GroupCombination = false;
            UserMessage = "";
            ErrorsID = new List<int>();
            Errors = new List<IDMessage>();
            GroupsToCombine = new List<int>();
            SuggestedActions = new List<TestSuggestedAction>();
            SuggestedActionsID = new List<int>();
            Priority = 0;
            ErrorType = ErrorTypeEnum.BIT;
        }


        /// <summary>
        /// Copies every list into new instances and clones each IDMessage and TestSuggestedAction
        /// through its own copy constructor, so the copy can be edited without touching the source.
        /// Every list in the source must be non-null for the loops to run.
        /// </summary>
        public ErrorGroup(ErrorGroup errorGroup)
        {
            this.GroupID = errorGroup.GroupID;
            this.GroupCombination = errorGroup.GroupCombination;
            this.UserMessage = errorGroup.UserMessage;
            this.ErrorsID = new List<int>();
            foreach (int errorID in errorGroup.ErrorsID)
            {
                this.ErrorsID.Add(errorID);
            }
            this.Errors = new List<IDMessage>();
            foreach (IDMessage errorIDMessage in errorGroup.Errors)
            {
                Errors.Add(new IDMessage(errorIDMessage));
            }
            this.GroupsToCombine = new List<int>();
            foreach (int groupID in errorGroup.GroupsToCombine)
            {
                this.GroupsToCombine.Add(groupID);
            }
            SuggestedActions = new List<TestSuggestedAction>();
            foreach (TestSuggestedAction sa in errorGroup.SuggestedActions)
            {
                SuggestedActions.Add(new TestSuggestedAction(sa));
            }
            this.SuggestedActionsID = new List<int>();
            foreach (int saID in errorGroup.SuggestedActionsID)
            {
                this.SuggestedActionsID.Add(saID);
            }
            this.Priority = errorGroup.Priority;
            this.ErrorType = errorGroup.ErrorType;
        }

        /// <summary>
        /// Builds a group that carries only a message, typed SpecificResults rather than BIT, with
        /// group ID and priority 0.
        /// </summary>
        public ErrorGroup(string userMessage)
        {
            GroupID = 0;
            GroupCombination = false;
            UserMessage = userMessage;
            ErrorsID = new List<int>();
            Errors = new List<IDMessage>();
            GroupsToCombine = new List<int>();
            SuggestedActions = new List<TestSuggestedAction>();
            Priority = 0;
            ErrorType = ErrorTypeEnum.SpecificResults;
        }

        /// <summary>
        /// Stores the passed lists themselves rather than copies, so later changes the caller makes
        /// to them show up in this group.
        /// </summary>
        public ErrorGroup(int groupID, bool groupCombination, string userMessage, List<int> errorsID, List<IDMessage> errors, List<int> groupsToCombine, List<int> suggestedActionsID, List<TestSuggestedAction> bITSuggestedActions,int priority,ErrorTypeEnum errorType)
        {
            GroupID = groupID;
            GroupCombination = groupCombination;
            UserMessage = userMessage;
            ErrorsID = errorsID;
            Errors = errors;
            GroupsToCombine = groupsToCombine;
            SuggestedActionsID = suggestedActionsID;
            SuggestedActions = bITSuggestedActions;
            Priority = priority;
            ErrorType = errorType;
        }
    }
}
