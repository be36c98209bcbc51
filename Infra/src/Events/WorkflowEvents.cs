using Infra.Dialog;
using Prism.Events;
using System.Collections.Generic;
using System.Threading;

namespace Infra.Events
{
    /// <summary>
    /// A message from a running workflow, with the buttons to show beside it (None for no button).
    /// </summary>
    public class WorkflowUpdateEvent : PubSubEvent<WorkflowUpdateEventArgs> { }

    public class WorkflowUpdateEventArgs
    {
        public string Message { get; set; }
        public DialogsUserButton OKButton { get; set; }
        public DialogsUserButton CancelButton { get; set; }
        public DialogsUserButton SkipButton { get; set; }

        public WorkflowUpdateEventArgs(string message, DialogsUserButton okButton = DialogsUserButton.None, DialogsUserButton cancelButton = DialogsUserButton.None, DialogsUserButton skipButton = DialogsUserButton.None)
        {
            Message = message;
            OKButton = okButton;
            CancelButton = cancelButton;
            SkipButton = skipButton;
        }
    }

    /// <summary>
    /// A question of a workflow to the user. The workflow waits on ContinueEvent; the UI sets
    /// Result to the button pressed and then sets ContinueEvent.
    /// </summary>
    public class WorkflowInteractionEvent : PubSubEvent<WorkflowInteractionEventArgs> { }

    public class WorkflowInteractionEventArgs : WorkflowUpdateEventArgs
    {
        public DialogsUserButton Result { get; set; }
        public AutoResetEvent ContinueEvent { get; private set; } = new AutoResetEvent(false);

        public WorkflowInteractionEventArgs(string message, DialogsUserButton okButton = DialogsUserButton.None, DialogsUserButton cancelButton = DialogsUserButton.None, DialogsUserButton skipButton = DialogsUserButton.None)
            : base(message, okButton, cancelButton, skipButton)
        {
        }
    }

    /// <summary>
    /// A workflow asks the user to type a value into UserInput.
    /// </summary>
    public class WorkflowInputEvent : PubSubEvent<WorkflowInputEventArgs> { }

    public class WorkflowInputEventArgs : WorkflowInteractionEventArgs
    {
        public CancellationToken CancellationToken { get; private set; }
        public string UserInput { get; set; }

        public WorkflowInputEventArgs(string message, DialogsUserButton okButton, DialogsUserButton cancelButton, CancellationToken cancellationToken)
            : base(message, okButton, cancelButton)
        {
            CancellationToken = cancellationToken;
        }
    }

    /// <summary>
    /// A workflow asks the user to pick one of UserSelectionList into UserSelection.
    /// </summary>
    public class WorkflowSelectionEvent : PubSubEvent<WorkflowSelectionEventArgs> { }

    public class WorkflowSelectionEventArgs : WorkflowInteractionEventArgs
    {
        public CancellationToken CancellationToken { get; private set; }
        public List<string> UserSelectionList { get; set; }
        public string UserSelection { get; set; }

        public WorkflowSelectionEventArgs(CancellationToken cancellationToken)
            : base(null)
        {
            CancellationToken = cancellationToken;
        }
    }

    /// <summary>
    /// Progress of a long step of a workflow, Percent from 0 to 100.
    /// </summary>
    public class WorkflowProcessUpdateEvent : PubSubEvent<WorkflowProcessUpdateEventArgs> { }

    public class WorkflowProcessUpdateEventArgs
    {
        public string State { get; private set; }
        public double Percent { get; private set; }

        public WorkflowProcessUpdateEventArgs(string state, double percent)
        {
            State = state;
            Percent = percent;
        }
    }

    /// <summary>
    /// The long step of a workflow is over.
    /// </summary>
    public class WorkflowProcessEndEvent : PubSubEvent<WorkflowProcessEndEventArgs> { }

    public class WorkflowProcessEndEventArgs
    {
    }

    /// <summary>
    /// A question to the user outside the workflows; answered like WorkflowInteractionEventArgs.
    /// </summary>
    public class UserInteractionEvent : PubSubEvent<UserInteractionEventArgs> { }

    public class UserInteractionEventArgs : WorkflowInteractionEventArgs
    {
        public string Header { get; private set; }

        public UserInteractionEventArgs(string header, string message, DialogsUserButton okButton, DialogsUserButton cancelButton)
            : base(message, okButton, cancelButton)
        {
            Header = header;
        }
    }
}
