/*
 * Collects the results of BIT blood tests as they are reported and keeps the newest one selected
 * for display. Each BitTestResultsEvent from the testing event aggregator is handled on the UI
 * thread. It becomes a new BloodTestContainerViewModel with a unique name, error text and a pass
 * or fail state, which is made the selection and appended to the list. Init must run before the
 * first result arrives, since the list and the selection are created there and not in the
 * constructor.
 */
using Infra;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using Infra.Testing;
using Infra.Events;
using Infra.Interfaces;
using Infra.General_Classes;
using Server;
using Server.Events;

using UIResources;
using UIResources.ViewModels;

namespace RoboTests.ViewModels
{
   public class ResultDetailViewModel : NotifyBase
   {
      #region Private Members
      private BloodTestContainerViewModel _bloodTestResults;
      private ObservableCollection<BloodTestContainerViewModel> blood_test_list;

      #endregion
      #region Observable Members
      public BloodTestContainerViewModel Selected_blood_test_results
      {
         get
         {
            return _bloodTestResults;
         }
         set
         {
            _bloodTestResults = value;
            OnPropertyChanged("Selected_blood_test_results");
         }
      }
      public ObservableCollection<BloodTestContainerViewModel> Blood_test_list
      {
         get
         {
            return blood_test_list;
         }
         set
         {
            blood_test_list = value;
            OnPropertyChanged("Blood_test_list");
         }
      }
      #endregion
      #region C'TOR
      /// <summary>
      /// Subscribes at construction. A result that arrives before Init finds Blood_test_list null,
      /// and the exception this raises is caught and logged in the handler.
      /// </summary>
      public ResultDetailViewModel()
      {
         RegisterEvents();
      }
      public void Init()
      {
         Blood_test_list = new ObservableCollection<BloodTestContainerViewModel>();
         Selected_blood_test_results = new BloodTestContainerViewModel();
      }

      #endregion
      #region Registered Events
      private void RegisterEvents()
      {
         Infra.Events.EventManager.TestingEventAggregator.GetEvent<BitTestResultsEvent>().Subscribe(HandleBitTestResultsEvent);
         Infra.Events.EventManager.TestingEventAggregator.GetEvent<TestLoopUpdateEvent>().Subscribe(HandleTestLoopUpdateEvent);
      }
      private void TestBloodTests()
      {
         var gauge = new ProgressGaugeViewModel();
         gauge.MinValue = 20;
         gauge.MaxValue = 100;
         gauge.Value = 10;
         gauge.IsMin = true;
         gauge.IsMax = false;

         Selected_blood_test_results.ProgressTestResults.Add(new DescriptionValueViewModel { Description = "des", Value = "DestValue" });
      }
      #endregion
      #region Handle Registered Events
      private void HandleBitTestResultsEvent(BitTestResultsEventArgs bit_result_event)
      {
         try
         {
            // Dispatcher.Invoke rethrows exceptions raised inside the delegate, so the catch below
            // also covers failures while building the result.
            Application.Current.Dispatcher.Invoke(() =>
            {

               BloodTestContainerViewModel t = new BloodTestContainerViewModel();
               t.SetDataToBloodTest(bit_result_event.BIT);
               Selected_blood_test_results = t;

               BIT bit = new BIT(bit_result_event.BIT);
               // The base name is the command name, the parameter name and the command id, for
               // example Move X (3).
               string bit_name = bit_result_event.Command.CommandName + " " + bit_result_event.Command.Current_param.ParamName + " (" + bit_result_event.Command.CommandId + ")";

               if (Blood_test_list.Count > 0)
               {
                  // Counts earlier entries whose names contain the base name, retries included.
                  // With Move X (3) and Move X (3) Retry 1 already listed, the new entry becomes
                  // Move X (3) Retry 2.
                  var match = Blood_test_list.ToList().FindAll(a => a.Blood_test_name.Contains(bit_name)).Count();
                  if (match > 0)
                     bit_name = bit_name + " Retry " + match;
               }


               Selected_blood_test_results.Blood_test_name = bit_name;
               Selected_blood_test_results.Blood_test_error = new DescriptionValueViewModel { Description = "Error ", Value = bit_result_event.BIT.RecivedErrorID.ToString() };
               // The error text starts with the received error id and then lists each received
               // message, one per line.
               Selected_blood_test_results.Blood_test_errors = "Error: " + bit_result_event.BIT.RecivedErrorID.ToString() + Environment.NewLine;
              
               foreach (IDMessage message in bit_result_event.BIT.RecivedErrors)
               {
                  Selected_blood_test_results.Blood_test_errors += message.Message + Environment.NewLine;
               }
               // The status view model is given the result first, and the BIT's pass flag is set
               // on that result afterwards; the status description is the BIT's test name.
               TestResult<bool> result = new TestResult<bool>("Test Result");
               Selected_blood_test_results.Blood_test_state = new StatusWithDescriptionViewModel(result) { Description = bit_result_event.BIT.TestName };
               result.SetValue(bit_result_event.BIT.TestPassed);


               // The entry added is the same object that is now selected.
               Blood_test_list.Add(Selected_blood_test_results);
            });
         }
         catch (Exception ex)
         {
            Logger.Log.Error("HandleBitTestResultsEvent failed - " + ex.Message);
         }
      }

      private void HandleTestLoopUpdateEvent(TestLoopUpdateEventArgs test_loop_update_event)
      {
      }
      #endregion

      /// <summary>
      /// Rebuilds the three gauge groups from ProgressTestResults. Gauges with both IsMin and IsMax
      /// go to the band group, those with only IsMax to max, those with only IsMin to min, and
      /// those with neither flag to no group.
      /// </summary>
      private void SetMinMaxBandGauge()
      {
         Selected_blood_test_results.ProgressTestResultsMin.Clear();
         Selected_blood_test_results.ProgressTestResultsMax.Clear();
         Selected_blood_test_results.ProgressTestResultsBand.Clear();

         foreach (var c in Selected_blood_test_results.ProgressTestResults)
         {
            // Every entry is taken to be a ProgressGaugeViewModel; the as cast gives null for any
            // other type.
            var progressBar = c as ProgressGaugeViewModel;

            if (progressBar.IsMax && progressBar.IsMin)
               Selected_blood_test_results.ProgressTestResultsBand.Add(progressBar);
            else if (progressBar.IsMax && !progressBar.IsMin)
               Selected_blood_test_results.ProgressTestResultsMax.Add(progressBar);
            else if (!progressBar.IsMax && progressBar.IsMin)
               Selected_blood_test_results.ProgressTestResultsMin.Add(progressBar);
         }
      }
   }
}
