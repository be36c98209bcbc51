using System;
using System.ComponentModel;

namespace Infra
{
    /// <summary>
    /// Base of the objects that the views bind to: raises PropertyChanged for a property name.
    /// </summary>
    [Serializable]
    public class NotifyBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
