using System.Windows.Controls;

namespace RoboTests
{
	/// <summary>
	/// Interaction logic for DeviceUserControl.xaml
	/// </summary>
	public partial class DeviceUserControl : UserControl
	{
		/// <summary>
		/// All of this control's content is in its XAML.
		/// </summary>
		public DeviceUserControl()
		{
			InitializeComponent();
		}
	}
}
