/*
 * A parameter with a numeric level and an on/off state, bound at construction to three static
 * callbacks named by type and method strings. The constructor resolves each pair through
 * reflection into a delegate: one taking an int for value changes, one taking an int for on/off
 * changes and one returning a string for reading the on/off state. Callers fetch these through the
 * Get...Delegate overrides and store the last on/off reading with SetOnOffRecivedValue.
 */
using System;
using System.Windows;
using Infra.Interfaces;

namespace Infra.ViewDataObject
{
    public class PWMValue : ViewDataObjectBase<int>
    {
        public string OnText;
        public string OffText;
        public int OnValue;
        public int OffValue;
        /// <summary>
        /// Last on/off reading stored by SetOnOffRecivedValue; null until the first call.
        /// </summary>
        public string OnOffRecivedValue;


        public string ValueChangedSource { get; set; }
        public string ValueChangedMethod { get; set; }
        public string OnOffChangedSource { get; set; }
        public string OnOffChangedMethod { get; set; }
        public string OnOffValueSource { get; set; }
        public string OnOffValueMethod { get; set; }

        private Delegate ValueChangedDelegat;
        private Delegate OnOffChangedDelegat;
        private Delegate OnOffValueDelegate;

        /// <summary>
        /// Both delegate types are private to this class, so code outside it cannot cast the
        /// returned Delegate objects to them and must invoke them through DynamicInvoke or
        /// reflection.
        /// </summary>
        private delegate string StringVoidDelegate();
        private delegate void VoidIntDelegate(int a);

        public PWMValue(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, string onText,
            string offText, string onOffValueSource, string onOffValueMethod, string valueChangedSource, string valueChangedMethod, string onOffChangedSource,
            string onOffChangedMethod, int onValue = 0, int offValue = 1, int minValue = 0, int maxValue = 100, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
            OnText = onText;
            OffText = offText;
            MinValue = minValue;
            MaxValue = maxValue;
            OnValue = onValue;
            OffValue = offValue;
            ValueChangedSource = valueChangedSource;
            ValueChangedMethod = valueChangedMethod;
            OnOffChangedSource = onOffChangedSource;
            OnOffChangedMethod = onOffChangedMethod;
            OnOffValueSource = onOffValueSource;
            OnOffValueMethod = onOffValueMethod;

            // Every source and method pair must name a resolvable type and a public static method
            // matching the delegate shape; a null or unknown name makes the constructor throw,
            // since none of the pairs is checked first.
            Type delegateVoidIntType = typeof(VoidIntDelegate);
            Type delegateStringVoidType = typeof(StringVoidDelegate);
            Type valueChangedSourceType = Type.GetType(ValueChangedSource);

            System.Reflection.MethodInfo valueChangedMethodInfo = valueChangedSourceType.GetMethod(ValueChangedMethod);

            // The value-changed callback must be a static void method taking one int.
            ValueChangedDelegat = Delegate.CreateDelegate(delegateVoidIntType, valueChangedMethodInfo) as VoidIntDelegate;

            // The on/off-changed callback uses the same void(int) shape as the value-changed one.
            valueChangedSourceType = Type.GetType(OnOffChangedSource);
            valueChangedMethodInfo = valueChangedSourceType.GetMethod(OnOffChangedMethod);
            OnOffChangedDelegat = Delegate.CreateDelegate(delegateVoidIntType, valueChangedMethodInfo) as VoidIntDelegate;

            valueChangedSourceType = Type.GetType(OnOffChangedSource);
            valueChangedMethodInfo = valueChangedSourceType.GetMethod(OnOffChangedMethod);
            OnOffChangedDelegat = Delegate.CreateDelegate(delegateVoidIntType, valueChangedMethodInfo) as VoidIntDelegate;

            // The on/off reader must be a static method with no parameters returning string.
            valueChangedSourceType = Type.GetType(OnOffValueSource);
            valueChangedMethodInfo = valueChangedSourceType.GetMethod(OnOffValueMethod);
            OnOffValueDelegate = Delegate.CreateDelegate(delegateStringVoidType, valueChangedMethodInfo) as StringVoidDelegate;
        }

        public override int GetIntValue()
        {
            return IntValue;
        }

        /// <summary>
        /// Sets IntValue and its string form together, as Numeric does.
        /// </summary>
        public override void SetIntValue(int value)
        {
            IntValue = value;
            Value = value.ToString();
        }

        public override string GetOnOffRecivedValue()
        {
            return OnOffRecivedValue;
        }

        public override void SetOnOffRecivedValue(string recivedValue)
        {
            OnOffRecivedValue = recivedValue;
        }

        public override string GetOnText()
        {
            return OnText;
        }

        public override string GetOffText()
        {
            return OffText;
        }

        public override int GetOnValue()
        {
            return OnValue;
        }

        public override int GetOffValue()
        {
            return OffValue;
        }

        public override Delegate GetOnOffChangedDelegate()
        {
            return OnOffChangedDelegat;
        }

        public override Delegate GetValueChangedDelegate()
        {
            return ValueChangedDelegat;
        }

        public override Delegate GetOnOffRecivedDelegate()
        {
            return OnOffValueDelegate;
        }

    }
}
