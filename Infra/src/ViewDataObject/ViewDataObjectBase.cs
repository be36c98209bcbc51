using Infra.General_Classes;
using Infra.Interfaces;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Infra.ViewDataObject
{
    /// <summary>
    /// Definition of the View
    /// </summary>
    /// <typeparam name="T">  int / double / string  </typeparam>
    public abstract class ViewDataObjectBase<T> : IViewDataObjectBase
    {
        public string Value { get; set; }
        public int IntValue { get; set; }
        public int ParamID { get; set; }
        public string CategoryName { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int ParamIndex { get; set; }
        public string ParamName { get; set; }
        public string Location { get; set; }
        public string Unit { get; set; }
        public string CommandSource { get; set; }
        public string CommandMethod { get; set; }
        private MethodInfo CommandMethodInfo;
        public int Division { get; set; }
        public int Multiplication { get; set; }
        public int UpperThreshold { get; set; }
        public int LowerThreshold { get; set; }

        public ViewDataObjectBase(int paramIndex, string name, string unit, string location, int division,
                                  int multiplication, int upperThreshold, int lowerThreshold, string commandSource, string commandMethod)
        {
            CommandSource = commandSource;
            CommandMethod = commandMethod;
            // The command method is looked up only when both names are non-empty. Null names pass
            // this check and make Type.GetType or GetMethod throw, and an unresolved type gives a
            // NullReferenceException.
            if (CommandSource != "" && CommandMethod != "")
                CommandMethodInfo = Type.GetType(CommandSource).GetMethod(CommandMethod);
            UpperThreshold = upperThreshold;
            LowerThreshold = lowerThreshold;
            Division = division;
            Multiplication = multiplication;
            ParamIndex = paramIndex;
            ParamName = name;
            Location = location;
            Unit = unit;
        }

        #region // IViewDataObjectBase Implementation

        /// <summary>
        /// Getting the upper threshold value
        /// </summary>
        /// <returns>The value</returns>
        public int GetUpperThreshold()
        {
            return UpperThreshold;
        }
        /// <summary>
        /// Getting the lower threshold value
        /// </summary>
        /// <returns>The value</returns>
        public int GetLowerThreshold()
        {
            return LowerThreshold;
        }
        /// <summary>
        /// Setting the upper threshold value
        /// </summary>
        /// <param name="upperThreshold"></param>
        public void SetUpperThreshold(int upperThreshold)
        {
            UpperThreshold = upperThreshold;
        }
        /// <summary>
        /// Setting the lower threshold value
        /// </summary>
        /// <param name="lowerThreshold"></param>
        public void SetLowerThreshold(int lowerThreshold)
        {
            LowerThreshold = lowerThreshold;
        }
        /// <summary>
        /// Getting the multiplication factor
        /// </summary>
        /// <returns>multiplication factor</returns>
        public int GetMultiplication()
        {
            // Zero is read as "no scaling" so callers can use the factor without checking. For
            // example, a raw value of 250 with multiplication 0 and division 10 scales to 250 * 1
            // / 10 = 25.
            if (Multiplication == 0)
                return 1;
            else
                return Multiplication;
        }
        /// <summary>
        /// Getting the division factor
        /// </summary>
        /// <returns>division factor</returns>
        public int GetDivision()
        {
            // Never returns 0, so dividing by this value cannot throw.
            if (Division == 0)
                return 1;
            else
                return Division;
        }
        /// <summary>
        /// Getting the value
        /// </summary>
        /// <returns>The value</returns>
        public string GetValue()
        {
            return Value;
        }
        /// <summary>
        /// Getting the format of schedule time parameter
        /// </summary>
        /// <returns>The format</returns>
        public virtual string GetFormat()
        {
            // Only the DateTimeValue and TimeSpanValue subclasses override this.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Getting the int value
        /// </summary>
        /// <returns>The value</returns>
        public virtual int GetIntValue()
        {
            // Overridden by Numeric and PWMValue. On other kinds, read IntValue directly.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Setting the int value
        /// </summary>
        public virtual void SetIntValue(int value)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Setting the value
        /// </summary>
        public void SetValue(string value)
        {
            // Sets only the string; IntValue is left as it was.
            Value = value;
        }
        /// <summary>
        /// Getting the Command Method Info value
        /// </summary>
        /// <returns>The Command Method Info value</returns>
        public MethodInfo GetCommandMethodInfo()
        {
            // Null when no command source and method were given.
            return CommandMethodInfo;
        }
        /// <summary>
        /// Setting the parameter ID
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        public void SetParamID(int paramID)
        {
            ParamID = paramID;
        }
        /// <summary>
        /// Getting the parameter ID
        /// </summary>
        /// <returns>The parameter ID</returns>
        public int GetParamID()
        {
            return ParamID;
        }
        /// <summary>
        /// Getting the parameter category
        /// </summary>
        /// <returns>The parameter category</returns>
        public string GetCategory()
        {
            return CategoryName;
        }
        /// <summary>
        /// Setting the category name
        /// </summary>
        /// <param name="categoryName">category name</param>
        public void SetCategory(string categoryName)
        {
            CategoryName = categoryName;
        }
        /// <summary>
        /// Getting the Units name
        /// </summary>
        /// <returns></returns>
        public string GetUnits()
        {
            return Unit;
        }
        /// <summary>
        /// Getting the Parameter name
        /// </summary>
        /// <returns></returns>
        public string GetParamName()
        {
            return ParamName;
        }
        /// <summary>
        /// Getting the Parameter Index
        /// </summary>
        /// <returns></returns>
        public int GetParamIndex()
        {
            return ParamIndex;
        }
        /// <summary>
        /// Getting the Parameter minimum value
        /// </summary>
        /// <returns></returns>
        public int GetMin()
        {
            return MinValue;
        }
        /// <summary>
        /// Getting the Parameter maximum value
        /// </summary>
        /// <returns></returns>
        public int GetMax()
        {
            return MaxValue;
        }
        public virtual string GetOnText()
        {
            throw new NotImplementedException();
        }
        public virtual string GetOffText()
        {
            throw new NotImplementedException();
        }
        public virtual string GetDefaultText()
        {
            throw new NotImplementedException();
        }
        public virtual int GetOnValue()
        {
            throw new NotImplementedException();
        }
        public virtual int GetOffValue()
        {
            throw new NotImplementedException();
        }
        public virtual string GetOnOffRecivedValue()
        {
            throw new NotImplementedException();
        }
        public virtual void SetOnOffRecivedValue(string recivedValue)
        {
            throw new NotImplementedException();
        }
        public virtual Delegate GetOnOffChangedDelegate()
        {
            throw new NotImplementedException();
        }
        public virtual Delegate GetValueChangedDelegate()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Only ConfigurationObject overrides this.
        /// </summary>
        public virtual Delegate GetAction()
        {
            throw new NotImplementedException();
        }
        public virtual List<IDMessage> GetBitIDs()
        {
            throw new NotImplementedException();
        }
        public virtual Dictionary<int, string> GetTextList()
        {
            throw new NotImplementedException();
        }
        public virtual string GetLocation()
        {
            return Location;
        }
        public virtual Delegate GetOnOffRecivedDelegate()
        {
            throw new NotImplementedException();
        }
        public virtual List<BitState> GetBitsState()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
