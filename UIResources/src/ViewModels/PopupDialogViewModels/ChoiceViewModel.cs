using System.Collections.Generic;

namespace UIResources.ViewModels.PopupDialogViewModels
{
    /// <summary>
    /// The list a pop-up offers to choose from and the entry chosen.
    /// </summary>
    public class ChoiceViewModel
    {
        public List<string> Choices { get; } = new List<string>();
        public string SelectedChoice { get; set; }
    }
}
