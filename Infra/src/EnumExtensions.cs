using System;
using Infra.Dialog;

namespace Infra
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The Description text of the member, as Global.GetDescription gives it.
        /// </summary>
        public static string GetDescription(this Enum en)
        {
            return Global_Functions.Global.GetDescription(en);
        }

        /// <summary>
        /// The interaction button of the same name; a dialog button the interactions lack (Close,
        /// Unknown) gives None.
        /// </summary>
        public static InteractionTypeEnum ConvertDialogToInteraction(this DialogsUserButton button)
        {
            return Enum.TryParse(button.ToString(), true, out InteractionTypeEnum interaction) ? interaction : InteractionTypeEnum.None;
        }
    }
}
