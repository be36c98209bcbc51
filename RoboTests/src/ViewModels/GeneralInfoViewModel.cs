/*
 * Shows ERP information for a robot and its part as two lists of label and value pairs.
 * InitParameters seeds both dictionaries with every enum member set to "Not Set", so the lists are
 * full before any data comes. Later ERPPartInfoEvent and ERPRobotInfoEvent messages from the
 * shared Publisher replace the matching dictionary with a copy. After each change, the matching
 * Update method rebuilds its list by reflecting over the enum: members marked Browsable(false) are
 * left out, and a Description attribute, when present, replaces the member name as the label.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.CommandWpf;
using Server.Events;
using Server;
using System;
using Infra.Testing;
using Infra;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.ComponentModel;

namespace RoboTests.ViewModels
{
  public class GeneralInfoViewModel : NotifyBase
  {
    /// <summary>
    /// Plain properties: the Update methods raise their change notifications by hand after building
    /// a new list.
    /// </summary>
    public List<Tuple<string, string>> ERPRobotInfoList { get; set; }
    public List<Tuple<string, string>> ERPPartInfoList { get; set; }


    private Dictionary<ERPRobot, string> eRPRobotInfo;
    public Dictionary<ERPRobot, string> ERPRobotInfo
    {
      get { return eRPRobotInfo; }
      set
      {
        eRPRobotInfo = value;
        OnPropertyChanged("ERPRobotInfo");
      }
    }

    private Dictionary<ERPPart, string> eRPPartInfo;
    public Dictionary<ERPPart, string> ERPPartInfo
    {
      get { return eRPPartInfo; }
      set
      {
        eRPPartInfo = value;
        OnPropertyChanged("ERPPartInfo");
      }
    }
    public string Production_robot_parameters { get; set; }

    public GeneralInfoViewModel()
    {
      Publisher.Instance.Raise_custom_event += Process_event_core;

      InitParameters();
    }



    private void Process_event_core(object sender, BaseEventArgs eventToProcess)
    {
      if (eventToProcess as ERPPartInfoEvent != null)
      {
        HandleERPPartInfoEvent(eventToProcess as ERPPartInfoEvent);
      }
      else if (eventToProcess as ERPRobotInfoEvent != null)
      {
        HandleERPRobotInfoEvent(eventToProcess as ERPRobotInfoEvent);
      }
    }

    private void HandleERPPartInfoEvent(ERPPartInfoEvent eRPPartInfoEvent)
    {
      // An event without data is ignored and the current values stay.
      if (eRPPartInfoEvent.ERPPartInfo == null) return;
      ERPPartInfo = new Dictionary<ERPPart, string>(eRPPartInfoEvent.ERPPartInfo); //<parameter, value>
      UpdateERPPartInfoList();
    }
    private void HandleERPRobotInfoEvent(ERPRobotInfoEvent eRPRobotInfoEvent)
    {
      if (eRPRobotInfoEvent.ERPRobotInfo == null) return;
      ERPRobotInfo = new Dictionary<ERPRobot, string>(eRPRobotInfoEvent.ERPRobotInfo); //<parameter, value>
      UpdateERPRobotInfoList();
    }

    private void UpdateERPRobotInfoList()
    {
      ERPRobotInfoList = new List<Tuple<string, string>>();
      foreach (var parameter in ERPRobotInfo)
      {
        // Finds the enum field by its name; the DeclaringType filter keeps only the member defined
        // on ERPRobot itself.
        MemberInfo[] infos = typeof(ERPRobot).GetMember(parameter.Key.ToString());
        var info = infos.FirstOrDefault(m => m.DeclaringType == typeof(ERPRobot));
        var attr = info.GetCustomAttributes(typeof(BrowsableAttribute), false);
        bool? browsable = null;
        // With no Browsable attribute, browsable stays null and the test below shows the entry;
        // only an explicit Browsable(false) hides it.
        if (attr.Count() > 0) browsable = (attr[0] as BrowsableAttribute).Browsable;
        attr = info.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
        // A member carrying Description "Serial no." with value "42" yields the pair ("Serial
        // no.", "42"); without the attribute, the enum name is the label.
        string description = attr.Count() > 0 ? (attr[0] as DescriptionAttribute).Description : parameter.Key.ToString();
        if (!browsable.HasValue || (browsable.HasValue && browsable.Value))
        {
          ERPRobotInfoList.Add(new Tuple<string, string>(description, parameter.Value));
        }
      }
      // Raised once, after the list is complete, because the list is replaced rather than changed
      // in place.
      OnPropertyChanged("ERPRobotInfoList");
    }
    private void UpdateERPPartInfoList()
    {
      ERPPartInfoList = new List<Tuple<string, string>>();
      foreach (var parameter in ERPPartInfo)
      {
        // Same lookup as for the robot list, applied to ERPPart.
        MemberInfo[] infos = typeof(ERPPart).GetMember(parameter.Key.ToString());
        var info = infos.FirstOrDefault(m => m.DeclaringType == typeof(ERPPart));
        var attr = info.GetCustomAttributes(typeof(BrowsableAttribute), false);
        bool? browsable = null;
        if (attr.Count() > 0) browsable = (attr[0] as BrowsableAttribute).Browsable;
        attr = info.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
        string description = attr.Count() > 0 ? (attr[0] as DescriptionAttribute).Description : parameter.Key.ToString();
        if (!browsable.HasValue || (browsable.HasValue && browsable.Value))
        {
          ERPPartInfoList.Add(new Tuple<string, string>(description, parameter.Value));
        }
      }
      OnPropertyChanged("ERPPartInfoList");
    }

    public void InitParameters()
    {
      //pass only part settings
      ERPPartInfo = new Dictionary<ERPPart, string>();
      foreach (var slot in Enum.GetValues(typeof(ERPPart)))
      {
        ERPPartInfo.Add((ERPPart)slot, "Not Set");
      }

      UpdateERPPartInfoList();



      //pass only robot settings
      ERPRobotInfo = new Dictionary<ERPRobot, string>();
      foreach (var slot in Enum.GetValues(typeof(ERPRobot)))
      {
        ERPRobotInfo.Add((ERPRobot)slot, "Not Set");
      }

      UpdateERPRobotInfoList();

    }



  }
}
