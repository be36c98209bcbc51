/*
 * Holds a GSM connection's status, session, signal and voltage readings and its endpoint settings.
 * Nullable value types let an unset reading stay null instead of looking like zero. Dates, TTL and
 * port stay as unparsed strings.
 */
using System;

namespace Infra.RobotObjects
{
  public class GSMServerData
  {
    public int? Status { get; set; }
    public string ConnectionStartDate { get; set; }
    public string LastConnectionStartDate { get; set; }
    public string LastConnectionEndDate { get; set; }
    public string SimId { get; set; }
    public string Provider { get; set; }

    public string SerialNumber { get; set; }
    public string SessionStatus { get; set; }
    public string SessionTTL { get; set; }
    public int? Rssi { get; set; }
    public int? Ber { get; set; }
    public double? Ivoltage { get; set; }
    public double? Bvoltage { get; set; }
    public string VoltageTimeStamp { get; set; }
    public string RssiTimeStamp { get; set; }
    public string PhoneNumber { get; set; }
    public bool? IsSessionError { get; set; }
    public bool? IsApnMode { get; set; }
    public bool? IsAckMode { get; set; }
    public bool? IsFullUdp { get; set; }
    public string IP { get; set; }
    public string Port { get; set; }
    public string CommunicationProtocol { get; set; }

    /// <summary>
    /// Typed as object, so any value can be held here, and readers must check its runtime type
    /// before using it.
    /// </summary>
    public Object ErrorMessage { get; set; }
    public Object Messages { get; set; }

    public GSMServerData()
    {
    }
  }




}
