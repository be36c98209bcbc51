/*
 * Passes the view's ResultsDataGrid to its TestResultViewViewModel once the control has loaded, so
 * the view model can work with the grid directly.
 */
using RoboTests.ViewModels;

using System.Windows;
using System.Windows.Controls;

namespace RoboTests.Views
{
    /// <summary>
    /// Interaction logic for TestResultViewUserControl.xaml
    /// </summary>
    public partial class TestResultViewUserControl : UserControl
    {

        private TestResultViewViewModel viewModel;
        public TestResultViewUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handled on Loaded because DataContext is set by then. The cast throws if DataContext is
        /// not a TestResultViewViewModel.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel = (TestResultViewViewModel)this.DataContext;
            viewModel.Results_datagrid = ResultsDataGrid;
        }
    }
}
