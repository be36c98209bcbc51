/*
 * Gathers what is known about one robot: serial numbers, firmware and hardware versions, readings,
 * GSM details, and lists of messages, models, zones, software versions and debug parameters. Only
 * RobotType is a property, and it raises a change notification through NotifyBase. Every other
 * member is a public field, so writing to one notifies nothing.
 */
using System;
using System.Collections.Generic;

namespace Infra.RobotObjects
{
  /// <summary>
  /// Serializable covers the public fields and also the private robotType field behind the
  /// RobotType property.
  /// </summary>
  [Serializable]
  public class RobotInfoType : NotifyBase
  {
    public bool Connected;

    private RobotType robotType;
    public string Software_update_version_path;
    public int Ambient_temperature;
    public int Battery_voltage;
    public int Num_of_mower;
    public string RobotSerialNumber;
    public string RobotModel;
    public string MainboardSerialNumber;
    public string MainboardVersionName;
    public string BSSerialNumber;
    public string BatterySerialNumber;
    public string UISerialNumber;
    public string FrontboardSerialNumber;
    public string BSMacAddres;
    public GSMInfo GSMInfo;
    public string PRD;
    public int ModelID;
    public int BrandID;
    public int WireSignalType;
    public int Software_configuration_id;
    public int Robot_configuration;
    public int Software_release_id;
    public int Software_test_id;
    public int Monitor_release_id;
    public int Monitor_test_id;
    public int BLE_software_id;
    public int UI_software_id;
    public int Mainboard_version;
    public int Api_version;
    public int Controller_bootloader_version;
    public int Ui_bootloader_version;
    public int UIHardwareVersion;
    public int UISoftwareVersion;
    public int TotalMowingTime;
    public int? Rom_crc;
    public RobotCpuMemorySize Cpu_memory_size;
    public RobotModel RobotModelObj;
    public List<RobotMessage> RobotMessages;
    public List<RobotModel> RobotModels;
    public List<OperationZonesArea> OperationZonesAreas;
    public List<SoftwareVersion> SoftwareVersions;
    public List<RobotDebugParam> RobotDebugParams;


    /// <summary>
    /// Every set raises a "RobotType" notification, even when the value is unchanged, and the
    /// constructor's own assignment raises one too.
    /// </summary>
    public Infra.RobotType RobotType
    {
      get { return robotType; }
      set { robotType = value; OnPropertyChanged("RobotType"); }
    }

    /// <summary>
    /// Numbers start at 0, except Num_of_mower at 1, Cpu_memory_size at M512KB and Rom_crc at null.
    /// RobotModel, UISerialNumber, FrontboardSerialNumber and RobotModelObj are not assigned and
    /// stay null, while the other strings start empty.
    /// </summary>
    public RobotInfoType()
    {
      RobotType = RobotType.None;
      Software_configuration_id = 0;
      Robot_configuration = 0;
      Software_release_id = 0;
      Software_test_id = 0;
      Monitor_release_id = 0;
      Monitor_test_id = 0;
      BLE_software_id = 0;
      UI_software_id = 0;
      Mainboard_version = 0;
      WireSignalType = 0;
      UIHardwareVersion = 0;
      UISoftwareVersion = 0;
      RobotSerialNumber = string.Empty;
      MainboardSerialNumber = string.Empty;
      MainboardVersionName = string.Empty;
      Connected = false;
      Software_update_version_path = string.Empty;
      Controller_bootloader_version = 0;
      Ui_bootloader_version = 0;
      Api_version = 0;
      ModelID = 0;
      BrandID = 0;
      // Null here is kept apart from a real CRC value of 0.
      Rom_crc = null;
      Cpu_memory_size = RobotCpuMemorySize.M512KB;
      Ambient_temperature = 0;
      Battery_voltage = 0;
      BSSerialNumber = string.Empty;
      BSMacAddres = string.Empty;
      BatterySerialNumber = string.Empty;
      Num_of_mower = 1;
      GSMInfo = new GSMInfo();
      PRD = "";

      RobotMessages = new List<RobotMessage>();
      RobotModels = new List<RobotModel>();
      OperationZonesAreas = new List<OperationZonesArea>();
      SoftwareVersions = new List<SoftwareVersion>();

      RobotDebugParams = new List<RobotDebugParam>();
    }

  }
}
