using System.Windows.Controls;

namespace RoboTests
{
	/// <summary>
	/// Interaction logic for DeviceIconUserControl.xaml
	/// </summary>
	public partial class DeviceIconUserControl : UserControl
	{
		/// <summary>
		/// All of this control's content is in its XAML.
		/// </summary>
		public DeviceIconUserControl()
		{
			InitializeComponent();
		}
	}
}
