/*
 * Holds a robot's GSM module description, its RSSI and RSRQ signal readings, a position kept as
 * Lat/Lon strings and a list of satellite levels, with no logic beyond starting values.
 */
using System;
using System.Collections.Generic;

namespace Infra.RobotObjects
{
  public class GSMInfo
  {
    public bool HaveGSM { get; set; }
    public GSMMode Mode { get; set; }
    public GSMType Type { get; set; }
    public string Region { get; set; }
    public string SerialNumber { get; set; }
    public string IMEI { get; set; }
    public string SimID { get; set; }
    public int Version { get; set; }
    public GSMNetwork Network { get; set; }
    public int RSSI { get; set; }
    public int RSRQ { get; set; }

    public string Lat { get; set; }
    public string Lon { get; set; }

    public List<int> SatellitesLevel { get; set; }

    /// <summary>
    /// Every member gets a non-null start: strings empty, the list empty, numbers 0, HaveGSM false,
    /// Mode GSM, and Type and Network None.
    /// </summary>
    public GSMInfo()
    {
      HaveGSM = false;
      Mode = GSMMode.GSM;
      Type = GSMType.None;
      Region = "";
      SerialNumber = "";
      IMEI = string.Empty;
      SimID = string.Empty;
      Version = 0;
      Network = GSMNetwork.None;
      RSSI = 0;
      RSRQ = 0;
      Lat = string.Empty;
      Lon = string.Empty;
      SatellitesLevel = new List<int>();
    }
  }
}
