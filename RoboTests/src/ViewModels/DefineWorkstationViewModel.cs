/*
 * Lets the user look up workstations over the REST API, filtered by type and group, and bind this
 * machine to the chosen one. FindWorkstations fills Stations and wraps it in the default
 * collection view that the list binds to. AttachMachineCommandHandler registers the selected
 * station under MachineName, stores it in MachineInfo and the user settings, and reloads the list.
 */
using Infra;
using GalaSoft.MvvmLight.CommandWpf;
using DTO;
using DTO.Read;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Data;
using WebAPIAccess;
using System.Windows;
using System;
using Infra.Information;
using Newtonsoft.Json;

namespace RoboTests.ViewModels
{
  public class DefineWorkstationViewModel : NotifyBase
  {
    public RelayCommand FindWorkstationsCommand { get; set; }
    public RelayCommand AttachMachineCommand { get; set; }
    private ICollectionView _filteredStationsView;
    /// <summary>
    /// NotSet is the starting value of both filters and is passed to the service as is.
    /// </summary>
    private WorkStationType _workstationTypeFilter = WorkStationType.NotSet;
    private WorkStationGroups _workstationGroupFilter = WorkStationGroups.NotSet;

    public WorkStationType WorkstationTypeFilter
    {
      get { return _workstationTypeFilter; }
      set
      {
        _workstationTypeFilter = value;
        OnPropertyChanged("WorkstationTypeFilter");
      }
    }

    public WorkStationGroups WorkstationGroupFilter
    {
      get { return _workstationGroupFilter; }
      set
      {
        _workstationGroupFilter = value;
        OnPropertyChanged("WorkstationGroupFilter");
      }
    }

    private List<WorkStation> Stations { get; set; }
    public WorkStation SelectedItem { get; set; }
    public ICollectionView FilteredStationsView
    {
      get
      {
        return _filteredStationsView;
      }
      set
      {
        _filteredStationsView = value;
        OnPropertyChanged("FilteredStationsView");
      }
    }

    public DefineWorkstationViewModel()
    {
      FindWorkstationsCommand = new RelayCommand(FindWorkstations);
      AttachMachineCommand = new RelayCommand(AttachMachineCommandHandler);
      // Defaults to the local computer name; the public setter lets the view change it before
      // attaching.
      MachineName = Environment.MachineName;
    }

    public string MachineName { get; set; }

    public void FindWorkstations()
    {
      // Through the null-conditional access, a null response leaves Stations null instead of
      // throwing.
      Stations = RESTAccessor.GetAvailableWorkstations(WorkstationTypeFilter, WorkstationGroupFilter)?.Data;
      FilteredStationsView = CollectionViewSource.GetDefaultView(Stations);
    }

    public void AttachMachineCommandHandler()
    {
      // Nothing happens when no station is selected.
      if (SelectedItem != null)
      {
        WebAPIAccess.ServiceResponse<int> detachResponse;
        detachResponse = RESTAccessor.AttachWorkStation(SelectedItem.WorkStationId,MachineName);
        // Comparing with true treats a null response the same as a failed one.
        if (detachResponse?.Success == true)
        {
          // Kept in the user settings, read back at start by BootStrap.
          MachineInfo.WorkStation = SelectedItem;
          Properties.Settings.Default.WorkStation = JsonConvert.SerializeObject(SelectedItem);
          Properties.Settings.Default.Save();
          // Queries the service again with the current filters, so the list reflects the attach.
          FindWorkstations();
          MessageBox.Show("Station attached successfully");
        }
        else
        {
          MessageBox.Show("attach failed");
        }
      }
    }
  }
}
