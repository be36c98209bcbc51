namespace Infra.Interfaces
{
    /// <summary>
    /// Shows a view model in a modal tool window (UIResources' WindowService).
    /// </summary>
    public interface IWindowService
    {
        void ShowToolWindowDialog(object viewModel, string title = null);
    }
}
