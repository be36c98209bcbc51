using System;

namespace Infra.Testing
{
    public partial class TestResult<T>
    {
        /// <summary>
        /// Evaluates Value once it passed the mask and the black list: numbers against the limits,
        /// a TestState by its state (Skipped leaves Pass unset), a bool by itself; any other value
        /// passes.
        /// </summary>
        private void CheckValue()
        {
            object value = Value;
            if (value is TestState state)
            {
                if (state != TestState.Skipped)
                    Pass = state == TestState.Pass;
            }
            else if (value is bool flag)
                Pass = flag;
            else if (value is IConvertible && !(value is string) && !(value is char))
                CheckNumericValue(Convert.ToDouble(value));
            else
                Pass = true;
        }
    }
}
