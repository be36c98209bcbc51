namespace Infra.UserInteractions
{
    /// <summary>
    /// Choice interaction class
    /// </summary>
    public class ChoiceInteraction
    {
        /// <summary>
        /// Selected choice property holder
        /// </summary>
        public string SelectedChoice { get; private set; }

        /// <summary>
        /// Interaction property holder
        /// </summary>
        public InteractionTypeEnum Interaction { get; private set; }

        /// <summary>
        /// Init consructor
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <param name="choice">User selected choice</param>
        public ChoiceInteraction(InteractionTypeEnum interaction, string choice)
        {
            // Immutable once constructed.
            SelectedChoice = choice;
            Interaction = interaction;
        }
    }
}
