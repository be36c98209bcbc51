using System.Windows.Controls;
using Infra;

namespace RoboTests.ViewModels
{
    /// <summary>
    /// View model of the test results view; the view hands it its results grid when it loads.
    /// </summary>
    public class TestResultViewViewModel : NotifyBase
    {
        public DataGrid Results_datagrid { get; set; }
    }
}
