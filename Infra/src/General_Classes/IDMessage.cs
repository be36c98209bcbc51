using System;

namespace Infra.General_Classes
{
    /// <summary>
    /// Object for holding ID and Name (name will be a string of message or definition for id)
    /// </summary>
    [Serializable]
    public class IDMessage
    {
        #region Properties

        /// <summary>
        /// Unique Id
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Message relatived to this id
        /// </summary>
        public string Message { get; set; }

        #endregion
        #region Ctor

        /// <summary>
        /// Default ctor
        /// </summary>
        public IDMessage()
        {
            // ID 0 and an empty message mark an unset entry.
            ID = 0;
            Message = "";
        }

        /// <summary>
        /// Parametered ctor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="message"></param>
        public IDMessage(int id, string message)
        {
            ID = id;
            Message = message;
        }

        /// <summary>
        /// Copy ctor
        /// </summary>
        /// <param name="iDMessage"></param>
        public IDMessage(IDMessage iDMessage)
        {
            // The source must be non-null.
            ID = iDMessage.ID;
            Message = iDMessage.Message;
        }
        #endregion
    }
}
