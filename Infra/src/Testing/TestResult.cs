/*
 * Holds one measured parameter of type T together with its checks and outcome. SetValue converts
 * an incoming value to T, tests it against the input mask and then the black list, and calls
 * CheckValue only when both pass. Each failed check appends a message through AddFailReason, which
 * also hands the whole list to FailReasonChangedAction. The constructors that take a name call
 * Init, which creates the FailedReason list that AddFailReason writes to and resets Value and
 * Pass. CheckNumericValue compares a number with MinValue and MaxValue and sets Pass and
 * ErrorType.
 */
using Infra.Interfaces;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;

namespace Infra.Testing
{
    public partial class TestResult<T> : NotifyBase, ITestParamResult
    {
        private string groupName = default(String);

        public string GroupName
        {
            get { return groupName; }
            set
            {
                this.groupName = value;
                OnPropertyChanged("GroupName");
            }
        }

        private string name = default(String);

        public string Name
        {
            get { return name; }
            set
            {
                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool? pass = default(bool?);

        public bool? Pass
        {
            get { return pass; }
            set
            {
                this.pass = value;
                OnPropertyChanged("Pass");
            }
        }

        private T _value;

        public T Value
        {
            get { return _value; }
            set
            {
                this._value = value;
                OnPropertyChanged("Value");
            }
        }

        private List<string> _failedReason;

        public List<string> FailedReason
        {
            get { return _failedReason; }
            set
            {
                _failedReason = value;
                OnPropertyChanged("FailedReason");
            }
        }

        /// <summary>
        /// Compared with Value.ToString() by exact, case-sensitive string equality; a null or empty
        /// list turns the check off.
        /// </summary>
        private List<string> blackList;

        public List<string> BlackList
        {
            get { return blackList; }
            set
            {
                blackList = value;
                OnPropertyChanged("BlackList");
            }
        }

        private bool isValidInputMask = default(bool);

        public bool IsValidInputMask
        {
            get { return isValidInputMask; }
            set
            {
                this.isValidInputMask = value;
                OnPropertyChanged("IsValidInputMask");
            }
        }

        private double? minValue = default(double?);

        public double? MinValue
        {
            get { return minValue; }
            set
            {
                this.minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        private double? maxValue = default(double?);

        public double? MaxValue
        {
            get { return maxValue; }
            set
            {
                this.maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        private double? minRange = default(double?);

        public double? MinRange
        {
            get { return minRange; }
            set
            {
                this.minRange = value;
                OnPropertyChanged("MinRange");
            }
        }

        private double? maxRange= default(double?);

        public double? MaxRange
        {
            get { return maxRange; }
            set
            {
                this.maxRange = value;
                OnPropertyChanged("MaxRange");
            }
        }

        /// <summary>
        /// Only CheckNumericValue sets this within the class, and Init does not reset it.
        /// </summary>
        public TestCommand.TestCommandErrorType ErrorType { get; set; }

        public Action<List<string>> FailReasonChangedAction { get; set; }

        /// <summary>
        /// Built by SetInputMask; while it is null, CheckInputMask accepts every value.
        /// </summary>
        private Regex _inputMaskRegex;

        /// <summary>
        /// Init runs after the limits are assigned; it resets Value, Pass, IsValidInputMask and the
        /// fail reasons but leaves the name and limits as they are.
        /// </summary>
        public TestResult(string name, double? minValue, double? maxValue)
        {
            this.Name = name;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            Init();
        }

        public TestResult(string name) : this(name, null, null)
        {
        }

        public TestResult(TestResult<T> testResult)
        {
        }

        /// <summary>
        /// The new instance carries only Name and the two limits. Group name, black list, input
        /// mask, range values and the current Value are not carried over, and Init gives it a fresh
        /// state.
        /// </summary>
        public ITestParamResult GetNewInstance()
        {
            return new TestResult<T>(Name, MinValue, MaxValue);
        }

        public void Init()
        {
            try
            {
                FailedReason = new List<string>();

                // String is handled separately because Activator.CreateInstance needs a
                // parameterless constructor, which string lacks; a string result therefore starts
                // as null.
                if (typeof(T) == typeof(String))
                {
                    Value = default(T);
                }
                else
                {
                    // Value types start at their zero value, for example 0 for int. A class
                    // without a public parameterless constructor throws here, and the catch then
                    // leaves Pass and IsValidInputMask unchanged.
                    Value = (T)Activator.CreateInstance(typeof(T));

                }

                Pass = null;
                IsValidInputMask = false;
            }
            catch (MissingMethodException)
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// FailedReason must already exist, which Init normally ensures; the callback receives the
        /// same list instance that is being added to.
        /// </summary>
        public void AddFailReason(string failReason)
        {
            FailedReason.Add(failReason);
            FailReasonChangedAction?.Invoke(FailedReason);
        }

        /// <summary>
        /// Replaces the list instead of emptying it, so a list handed earlier to
        /// FailReasonChangedAction keeps its old entries; the callback is not invoked here.
        /// </summary>
        public void ClearFailReason()
        {
            FailedReason = new List<string>();

        }

        /// <summary>
        /// Convert.ChangeType throws InvalidCastException when Value is null and T1 is a value
        /// type, or when no conversion exists; nothing is caught here.
        /// </summary>
        public T1 GetValue<T1>()
        {
            return (T1)Convert.ChangeType(Value, typeof(T1));
        }

        /// <summary>
        /// Null adds a fail reason. Numeric text is parsed as double first, so "3.5" fits a double
        /// T. For TestState, short minimum or maximum means skipped, 1 means pass, anything else
        /// fails. An exception adds a fail reason and fails the result, leaving the earlier Value.
        /// </summary>
        public void SetValue<T1>(T1 val)
        {
            try
            {
                if (val == null)
                    AddFailReason("Invalid result.");
                else
                {
                    // On the numeric text path with T as int, "2.5" parses to 2.5, and Convert
                    // then rounds to even, giving 2; parsing follows the current culture.
                    double converted_value;

                    // check if value is a number  and convert it 
                    if (typeof(T) != typeof(String) && typeof(T) != typeof(TestState) && double.TryParse(val.ToString(), out converted_value))
                        Value = (T)Convert.ChangeType(converted_value, typeof(T));
                    else if (typeof(T) == typeof(TestState))
                    {
                        // A value outside the short range throws OverflowException here, which
                        // reaches the catch below and fails the result.
                        short value = (short)Convert.ChangeType(val, typeof(short));
                        TestState state;

                        // Both extremes map to Skiped, so -32768 or 32767 marks the parameter as
                        // skipped; 1 is Pass, and any other value, such as 0 or 5, is Fail.
                        if (value.ToString() == short.MinValue.ToString() || value.ToString() == short.MaxValue.ToString())
                            state = TestState.Skiped;
                        else if (value == 1)
                            state = TestState.Pass;
                        else
                            state = TestState.Fail;

                        Value = (T)Convert.ChangeType(state, typeof(T));
                    }
                    else
                        Value = (T)Convert.ChangeType(val, typeof(T));
                    // Because of the && order, the black list is checked only when the mask
                    // passed, so at most one of these two messages is added per call; neither
                    // failed check changes Pass.
                    if (CheckInputMask() && CheckBlackList())
                    {
                        CheckValue();
                    }
                }
            }
            catch
            {
                Pass = false;
                // Skipping AddFailReason when FailedReason is null keeps this catch from throwing
                // a NullReferenceException of its own.
                if (FailedReason != null)
                    AddFailReason("Invalid result.");


            }
        }

        private bool CheckBlackList()
        {
            bool res = true;
            try
            {
                // When Value is null and the list is non-empty, ToString throws, and the value is
                // reported as "Invalid black list." instead of as a listed value.
                if (BlackList != null && BlackList.Count > 0 && BlackList.Contains(Value.ToString()))
                {
                    AddFailReason("The recived value is in a black list - " + Value?.ToString() + ".");
                    res = false;
                }
            }
            catch
            {
                AddFailReason("Invalid black list.");
                res = false;
            }

            return res;
        }

        private bool CheckInputMask()
        {
            bool res = true;
            try
            {
                // When Value is null and a mask is set, this throws and is reported as an invalid
                // mask; IsMatch accepts a match anywhere in the text unless the pattern anchors
                // it.
                if (_inputMaskRegex != null && !_inputMaskRegex.IsMatch(Value.ToString()))
                {
                    AddFailReason("Invalid Input- " + Value?.ToString() + ".");
                    res = false;
                }
            }
            catch
            {
                AddFailReason("Invalid Input Mask.");
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Pass starts true, and each bound can only turn it false. Example: with MinValue 10,
        /// MaxValue 20 and value 25, Pass becomes false, ErrorType becomes AboveThreshold and the
        /// reason reads "The &lt;Name&gt; is over the limit = 25". A null bound is not checked. If
        /// both bounds fail, two reasons are added and AboveThreshold wins.
        /// </summary>
        private void CheckNumericValue(double value)
        {
            //not failed
            Pass = true;

            if (MinValue != null && value < MinValue)
            {
                Pass = false;
                ErrorType = TestCommand.TestCommandErrorType.BelowThreshold;
                AddFailReason("The " + Name + $" is below the limit = {value}");
            }

            if (MaxValue != null && value > MaxValue)
            {
                Pass = false;
                ErrorType = TestCommand.TestCommandErrorType.AboveThreshold;
                AddFailReason("The " + Name + $" is over the limit = {value}");
            }
        }

        public Type GetValueType()
        {
            return typeof(T);
        }

        public bool GetInputMaskValidation()
        {
            return IsValidInputMask;
        }

        public void GetInputMaskValidation(bool isValid)
        {
            IsValidInputMask = isValid;
        }

        public bool? GetPass()
        {
            return Pass;
        }

        public void SetPass(bool pass)
        {
            Pass = pass;
        }

        /// <summary>
        /// A null or empty pattern leaves any earlier regex in place; an invalid pattern throws
        /// ArgumentException from the Regex constructor to the caller.
        /// </summary>
        public void SetInputMask(string inputMask)
        {
            if (!String.IsNullOrEmpty(inputMask))
                _inputMaskRegex = new Regex(inputMask);
        }

        /// <summary>
        /// A null Value gives an empty string, so a string-typed result reads "" right after Init.
        /// </summary>
        public string GetValueString()
        {
            return Value == null ? "" : Value.ToString();
        }

        public void SetBlackList(List<string> blackList)
        {
            BlackList = blackList;
        }
    }
}
