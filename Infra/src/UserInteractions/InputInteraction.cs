namespace Infra.UserInteractions
{
    /// <summary>
    /// Input interaction class
    /// </summary>
    public class InputInteraction
    {
        /// <summary>
        /// Inpur value property holder
        /// </summary>
        public string  Input { get; private set; }

        /// <summary>
        /// Interaction property holder
        /// </summary>
        public InteractionTypeEnum Interaction { get; private set; }

        /// <summary>
        /// Init consructor
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <param name="input">User input</param>
        public InputInteraction(InteractionTypeEnum interaction, string input)
        {
            // Immutable once constructed.
            Input = input;
            Interaction = interaction;
        }

    }
}
