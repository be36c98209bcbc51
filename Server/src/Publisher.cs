/*
 * Gives the process one lazily created Publisher and passes each published event to the
 * Raise_custom_event subscribers, stamping the publish time first.
 */
using Server.Events;
using System;


namespace Server
{
    /// <summary>
    /// Main event channel.
    /// </summary>
    public class Publisher
    {
        /// <summary>
        /// volatile makes the double-checked lock below hand other threads a fully constructed
        /// instance.
        /// </summary>
        private static volatile Publisher instance;
        private static readonly object lockObj = new object();

        public static Publisher Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObj)
                    {
                        if (instance == null)
                        {
                            instance = new Publisher();
                        }
                    }
                }

                return instance;
            }
        }
        public event EventHandler<BaseEventArgs> Raise_custom_event;


        public void Publish(BaseEventArgs e)
        {

            On_raise_custom_event(e);

        }

        protected virtual void On_raise_custom_event(BaseEventArgs e)
        {
            // Copying the delegate means a subscriber removed on another thread between the null
            // check and the call cannot cause a NullReferenceException.
            var raiseEvent = Raise_custom_event;

            if (raiseEvent != null)
            {
                // The time is stamped only when there are subscribers; with none, Publish_time is
                // left unchanged.
                e.Publish_time = DateTime.Now;
                raiseEvent(this, e);
            }
        }

    }
}
