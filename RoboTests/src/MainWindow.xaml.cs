using System.Threading.Tasks;
using System.Windows;
using Infra;
using Infra.Information;
using RoboTests.ViewModels;
using Server;

namespace RoboTests
{
    /// <summary>
    /// The station's main window, opened by the splash page once the operator is signed in. It
    /// brings up the devices kept on this machine, gives each view its view model (device views
    /// get the device the Manager holds), then brings up the client.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Manager.UserInfo = new SolnoTo.ConnectedMtdUserInfo(Manager.Connected_Mtd_Session);
            Server.GlobalVariables.UserIntrcationService = new UIResources.Services.UserInteractionService(Interaction);
            Testing.LabelPrinter = new LabelPrinter.ZebraPrinterAPI();

            foreach (var device in new ViewModelBase().GetLocalDevices())
                Manager.Add_new_device(device.DeviceType, device.ConnectionType, device.RobotType, device.Port, device);

            TestProperties.DataContext = new TestPropertiesViewModel();
            TestResultView.DataContext = new TestResultViewViewModel();
            var resultDetail = new ResultDetailViewModel();
            resultDetail.Init();
            ResultDetail.DataContext = resultDetail;
            GeneralInfo.DataContext = new GeneralInfoViewModel();
            Debug.DataContext = new DebugViewModel();
            DefineWorkstation.DataContext = new DefineWorkstationViewModel();
            RobotControl.DataContext = new RobotControlViewModel(Manager.Devices[(int)DeviceType.Robot]?.TestDevice);
            ATEControl.DataContext = new ATEControlViewModel(Manager.Devices[(int)DeviceType.Ate]?.TestDevice);
            CobotControl.DataContext = new CobotControlViewModel(Manager.Devices[(int)DeviceType.Ate]?.TestDevice);
            MultimeterControl.DataContext = new MultimeterControlViewModel(Manager.Devices[(int)DeviceType.MultimeterU1232A]?.TestDevice);
            Camera.DataContext = new CameraViewModel(MachineInfo.PrimaryCameraName);
            DeviceConnection.DataContext = new DeviceConnectionViewModel();

            // After the view models subscribe, so they get the data events; off the UI thread, as
            // it tests the connections to the servers.
            Task.Run(Manager.Client_up);
        }
    }
}
