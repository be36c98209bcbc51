using System;

namespace Infra.General_Classes
{
    /// <summary>
    /// An object defined state of a specific bit
    /// </summary>
    [Serializable]
    public class BitState : NotifyBase
    {
        #region Properties

        /// <summary>
        /// Gets/sets the bit index within a byte
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Gets/sets the name of the state
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Backing field, so that the setter can raise a change notification.
        /// </summary>
        private bool state;
        /// <summary>
        /// Gets/sets the bit value (0 or 1)
        /// </summary>
        public bool State
        {
            get { return state; }
            // Notifies on every set, even when the value is unchanged. Index and Name changes are
            // never notified.
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Default ctor
        /// </summary>
        public BitState()
        {
            Index = 0;
            Name = "";
            // Assigned through the property, so the constructors also raise a State notification.
            State = false;
        }

        /// <summary>
        /// The ctor
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="state"></param>
        public BitState(int index, string name, bool state)
        {
            Index = index;
            Name = name;
            State = state;
        }
        #endregion

    }
}
