/*
 * Holds a notification tied to a robot barcode and raises change events when its command or
 * creation time changes, so bound views refresh; equality and hashing depend only on the message
 * text.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Server.Events.Notify
{
    public class WittedNote : INotifyPropertyChanged
    {
        private string command;
        private DateTime creation_time;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters can call this with no
        /// argument.
        /// </summary>
        internal void OnPropertyChanged([CallerMemberName] String prop = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        public WittedNote(String robotBarcode)
        {
            OwnerBarcode = robotBarcode;
            // Set through the property so listeners hear that Time_stamp changed.
            Creation_time = DateTime.Now;
        }

        public String OwnerBarcode { get; set; }

        public String Message { get; set; }

        public bool Clean { get; set; }

        public String ExcludeKey { get; set; }

        /// <summary>
        /// Rebuilt from Creation_time on each read as 24-hour time, e.g. 14:05; assigned values are
        /// ignored.
        /// </summary>
        public String Time_stamp { get { return Creation_time.ToString("HH:mm"); } set {} }

        public String Command { get => command; set { command = value; OnPropertyChanged(); } }

        public bool Allways_on_top { get; set; }

        public bool ExeptThis { get; set; }

        /// <summary>
        /// Notifies Time_stamp because the displayed text depends on this value.
        /// </summary>
        public DateTime Creation_time { get => creation_time; set { creation_time = value; OnPropertyChanged("Time_stamp"); } }

        public bool Remove_from_notification { get; set; }

        public override string ToString()
        {
            return String.Format("{0} {1} {2}", Time_stamp, Message, Command);
        }

        public override bool Equals(object obj)
        {
            if (Message == null)
            {
                if (obj == null) return true; else return false;
            }
            else {
                // Any non-null object whose hash code matches this message's hash counts as equal.
                return obj != null && obj.GetHashCode() == GetHashCode();
            }
        }

        public override int GetHashCode()
        {
            if (Message == null)
            {
                // A null message hashes like an empty string.
                return "".GetHashCode();
            }
            else {
                return Message.GetHashCode();
            }
        }
    }
}
