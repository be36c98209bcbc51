/*
 * Pairs an input string with the kind of interaction performed on it. Both values are set once by
 * the constructor, because the setters are private, and neither is checked for null or range.
 */
using System;

namespace Infra.GlobalVariables
{
    public class InputInteraction
    {
        #region Properties

        /// <summary>
        /// Get input
        /// </summary>
        public String Input
        {
            get;
            private set;
        }

        /// <summary>
        /// Get interaction performed
        /// </summary>
        public InteractionTypeEnum Interaction
        {
            get;
            private set;
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public InputInteraction(InteractionTypeEnum interaction, String input)
        {
            Input = input;
            Interaction = interaction;
        }


        #endregion
    }
}
