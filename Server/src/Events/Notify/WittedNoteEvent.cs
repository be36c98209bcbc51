/*
 * Declares Prism PubSubEvent types that also serve as their own payload: each instance's
 * constructor builds a WittedNote and sets its flags to ask for a note to be added, for other
 * notes to be removed, or for all notes to be cleared. The parameterless constructors exist so
 * that Prism's event aggregator, which requires new(), can create the event instances.
 */
namespace Server.Events.Notify
{
    public class AddWittedNoteEvent : Prism.Events.PubSubEvent<AddWittedNoteEvent>
    {
        public WittedNote Note { get; private set; }
        /// <summary>
        /// The instance the aggregator creates through this constructor has a null Note; only the
        /// five-argument constructor fills it.
        /// </summary>
        public AddWittedNoteEvent() { }

        public AddWittedNoteEvent(string message, bool removeByNext, bool keepOnTop, string command, string owner)
        {
            Note = new WittedNote(owner);
            Note.Message = message;
            Note.Remove_from_notification = removeByNext;
            Note.Allways_on_top = keepOnTop;
            Note.Command = command;
        }
    }

    public class RemoveOthersWittedNotesEvent : Prism.Events.PubSubEvent<RemoveOthersWittedNotesEvent>
    {
        public WittedNote Note { get; private set; }
        /// <summary>
        /// As with the add event, Note is null on an instance built this way.
        /// </summary>
        public RemoveOthersWittedNotesEvent() { }

        public RemoveOthersWittedNotesEvent( string message, string robotSN)
        {
            // ExeptThis marks the note as the one to keep while others are removed.
            Note = new WittedNote(robotSN);
            Note.Message = message;
            Note.ExeptThis = true;
        }
    }

    public class RemoveWittedNotesEvent : Prism.Events.PubSubEvent<RemoveWittedNotesEvent>
    {
        public WittedNote Note { get; private set; }

        /// <summary>
        /// remove all witted in all section
        /// </summary>
        public RemoveWittedNotesEvent()
        {
            Note=new WittedNote("");
            Note.Clean = true;
        }
        
         /// <summary>
         /// remove all witted in all section
         /// </summary>
        public RemoveWittedNotesEvent(string message)
        {
            Note = new WittedNote("");
            Note.Message = message;
            Note.Clean = true;
        }


    }


}
