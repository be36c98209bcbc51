/*
 * A parameter whose reading comes from a static method named by type and method strings; the
 * constructor resolves that method through reflection once and GetAction hands the bound delegate
 * to callers.
 */
using Infra.Interfaces;
using Infra.Workflows;
using System;

namespace Infra.ViewDataObject
{
    /// <summary>
    /// Definition of configiration parameter
    /// </summary>
    public class ConfigurationObject : ViewDataObjectBase<int>
    {
        public string ParameterSource { get; set; }
        public string ParameterMethod { get; set; }

        private Delegate GetParameterDelegate;
        private delegate string StringVoidDelegate();

        public ConfigurationObject(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, string parameterSource, string parameterMethod, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
            ParameterSource = parameterSource;
            ParameterMethod = parameterMethod;
            // With a null ParameterSource no delegate is bound and GetAction returns null;
            // otherwise the type name must resolve through Type.GetType and the public method must
            // be static, take no arguments and return string.
            if (ParameterSource != null)
            {
            Type delegateConfigParameterType = typeof(StringVoidDelegate);
            Type dictionaryitemSource = Type.GetType(ParameterSource);
            System.Reflection.MethodInfo dictionaryitemMethod = dictionaryitemSource.GetMethod(ParameterMethod);
            GetParameterDelegate = Delegate.CreateDelegate(delegateConfigParameterType, dictionaryitemMethod) as StringVoidDelegate;
        }
    }
        public override Delegate GetAction()
        {
            return GetParameterDelegate;
        }
    }
}
