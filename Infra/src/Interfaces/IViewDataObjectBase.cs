/*
 * Accessors for one system-view parameter, whatever its value type. They expose thresholds,
 * scaling factors, text and int forms of the value, on/off texts and values, the reflected command
 * method, bit ids and states, and untyped callbacks.
 */
using Infra.General_Classes;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Infra.Interfaces
{
    /// <summary>
    /// One parameter shown in the system view, whatever the type of its value.
    /// </summary>
    public interface IViewDataObjectBase
    {
        int GetUpperThreshold();
        int GetLowerThreshold();
        void SetUpperThreshold(int upperThreshold);
        void SetLowerThreshold(int lowerThreshold);
        /// <summary>
        /// Multiplication and division are plain ints, so any scaling built from them is integer
        /// arithmetic unless the caller converts.
        /// </summary>
        int GetMultiplication();
        int GetDivision();
        string GetValue();
        string GetFormat();
        int GetIntValue();
        void SetIntValue(int value);
        void SetValue(string value);
        /// <summary>
        /// Returns reflection metadata, so calling the command needs MethodInfo.Invoke with a
        /// matching target and arguments.
        /// </summary>
        MethodInfo GetCommandMethodInfo();
        void SetParamID(int paramID);
        int GetParamID();
        string GetCategory();
        void SetCategory(string categoryName);
        string GetUnits();
        string GetParamName();
        int GetParamIndex();
        int GetMin();
        int GetMax();
        string GetOnText();
        string GetOffText();
        string GetDefaultText();
        int GetOnValue();
        int GetOffValue();
        string GetOnOffRecivedValue();
        void SetOnOffRecivedValue(string recivedValue);
        /// <summary>
        /// These delegates are typed only as Delegate, so a caller must know the real signature and
        /// call them through DynamicInvoke or a cast.
        /// </summary>
        Delegate GetOnOffChangedDelegate();
        Delegate GetValueChangedDelegate();
        Delegate GetAction();
        List<IDMessage> GetBitIDs();
        Dictionary<int, string> GetTextList();
        string GetLocation();
        Delegate GetOnOffRecivedDelegate();
        /// <summary>
        /// Bit ids come as IDMessage items and bit states as BitState items, in two separate lists.
        /// </summary>
        List<BitState> GetBitsState();
    }
}
