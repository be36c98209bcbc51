/*
 * Gives one view of a test parameter result whatever its value type, so results of different types
 * can sit in one collection. The value goes in and out through generic GetValue and SetValue, with
 * GetValueType naming the stored type, next to the pass state, failure reasons, limits and
 * input-mask checks.
 */
using System;
using System.Collections.Generic;
using Infra.Testing;

namespace Infra.Interfaces
{
    /// <summary>
    /// A measured result of a test parameter (TestResult&lt;T&gt;), whatever the type of its value.
    /// </summary>
    public interface ITestParamResult
    {
        string GroupName { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Pass is nullable, but SetPass takes a plain bool, so only the property setter can put
        /// null back.
        /// </summary>
        bool? Pass { get; set; }
        List<string> FailedReason { get; set; }
        double? MinValue { get; set; }
        double? MaxValue { get; set; }
        double? MinRange { get; set; }
        double? MaxRange { get; set; }
        TestCommand.TestCommandErrorType ErrorType { get; set; }
        /// <summary>
        /// The callback receives a list of strings, the same type as FailedReason.
        /// </summary>
        Action<List<string>> FailReasonChangedAction { get; set; }
        ITestParamResult GetNewInstance();
        void Init();
        void AddFailReason(string failReason);
        void ClearFailReason();
        T1 GetValue<T1>();
        void SetValue<T1>(T1 val);
        Type GetValueType();
        bool GetInputMaskValidation();
        void GetInputMaskValidation(bool isValid);
        bool? GetPass();
        void SetPass(bool pass);
        void SetInputMask(string inputMask);
        string GetValueString();
        void SetBlackList(List<string> blackList);
    }
}
