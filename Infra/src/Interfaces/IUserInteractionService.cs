/*
 * Lets the server ask the UI for dialogs: a message with buttons, a message with a text input, and
 * a progress bar. Each call is async and returns the button pressed or the filled input.
 */
using Infra.UserInteractions;
using System;
using System.Threading.Tasks;

namespace Infra.Interfaces
{
    /// <summary>
    /// Pop-up dialogs (message, input, progress) that the server asks the UI to show.
    /// </summary>
    public interface IUserInteractionService
    {
        /// <summary>
        /// When these arguments are omitted, C# fills them with the calling member's name and its
        /// line.
        /// </summary>
        Task CloseInteraction([System.Runtime.CompilerServices.CallerMemberName] string caller = null, [System.Runtime.CompilerServices.CallerLineNumber] int cLine = 0);
        /// <summary>
        /// The same enum type describes both the buttons offered and the value returned.
        /// </summary>
        Task<InteractionTypeEnum> OpenMessageDialog(bool block, MessageInteraction msgInteraction, InteractionTypeEnum buttons, Action<InteractionTypeEnum> handler = null, Action timeOutHandler = null);
        Task<InputInteraction> OpenMessageWithInputDialog(MessageInteraction msgInteraction, InteractionTypeEnum buttons, Action<InputInteraction> inputInteraction = null, string inputRegexFormat = null);
        Task<InteractionTypeEnum> OpenProgressbarDialog(bool block, MessageInteraction msgInteraction, InteractionTypeEnum buttons, ProgressInteraction progress1, Action<InteractionTypeEnum> handler = null);
    }
}
