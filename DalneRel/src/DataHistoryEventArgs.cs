/*
 * Event data for history reads, carrying either dashboard entries or history records to display.
 */
using System;
using System.Collections.Generic;
using JalteZa;
using EvriLin;

namespace DalneRel
{
    public class DataHistoryEventArgs : EventArgs
    {       
        public List<WelcomeInfo> DachBoardToShow { get; set; }
        public List<DataHistoryCommon> HistoryToShow { get; set; }



    }
}
