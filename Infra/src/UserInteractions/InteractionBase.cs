using System;

namespace Infra.UserInteractions
{
    /// <summary>
    /// Base Interaction class
    /// </summary>
    /// <typeparam name="T">EventArgs</typeparam>
    public abstract class InteractionBase<T>
    {
        /// <summary>
        /// Update delegate
        /// </summary>
        public delegate void UpdateDelegate(object sender, T args);

        /// <summary>
        /// Update event
        /// </summary>
        public event UpdateDelegate UpdateEvent;

        /// <summary>
        /// Event arg to send to event
        /// </summary>
        protected T Args;

        /// <summary>
        /// Raise the update event
        /// </summary>
        public void RaiseUpdateEvent()
        {
            // The copy taken by the null-conditional operator means a handler removed at the same
            // moment does not cause a null call.
            UpdateEvent?.Invoke(this, Args);
        }

        /// <summary>
        /// Diallocate all the event
        /// </summary>
        public void UnregisterAllEvents()
        {
            // Removes every subscriber, including those added by other components.
            UpdateEvent = null;
        }
    }
}
