namespace Infra.Testing
{
    /// <summary>
    /// Failure state of the running test; setting Timeout raises PropertyChanged, which stops the
    /// test.
    /// </summary>
    public class TestFailure : NotifyBase
    {
        private bool timeout;
        public bool Timeout
        {
            get { return timeout; }
            set
            {
                timeout = value;
                OnPropertyChanged(nameof(Timeout));
            }
        }
    }
}
