/*
 * Drives one USB-attached Zebra printer through the Zebra SDK. FindAndConnect discovers the
 * printer and stores it in _printer. Print joins the DataString of every entry in Elements into
 * one ZPL label and writes it over the printer's connection, opening and closing the connection
 * around the write. PrintMTDProductionLabel runs both steps: it builds a barcode of the robot
 * serial number with text lines beneath it, prints them, then empties Elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Server.Interfaces;
using Zebra.Sdk.Comm;
using Zebra.Sdk.Printer;
using Zebra.Sdk.Printer.Discovery;
using static Server.GlobalVariables;

namespace LabelPrinter
{
    public class ZebraPrinterAPI : ILabelPrinter
    {
        /// <summary>
        /// Set only by FindAndConnect; Print does nothing while it is null.
        /// </summary>
        Zebra.Sdk.Printer.ZebraPrinter _printer = null;
        /// <summary>
        /// Print concatenates these in list order.
        /// </summary>
        public List<ElementBase> Elements;
        public ZebraPrinterAPI() 
        {
            Elements = new List<ElementBase>();
        }
        
        public bool FindAndConnect()
        {
            List<DiscoveredUsbPrinter> printers = UsbDiscoverer.GetZebraUsbPrinters(new ZebraPrinterFilter());
            // With zero or several printers it returns false and leaves any earlier _printer
            // unchanged.
            if (printers.Count == 1)
            {
                var myUsbConnectection = printers[0].GetConnection();
                myUsbConnectection.Open();
                this._printer = ZebraPrinterFactory.GetInstance(myUsbConnectection);
                string[] fileExts = (this._printer.PrinterControlLanguage == PrinterLanguage.ZPL) ? new string[] { "ZPL" } : new string[] { "FMT", "LBL" };
                string[] printerFmtFileNames = this._printer.RetrieveFileNames(fileExts);
                // Print reopens this same connection through _printer for each job.
                myUsbConnectection.Close();

                return true;

            }
            else return false;
        }
        public void Print()
        {
            if (_printer == null) return;
            _printer.Connection.Open();
            string configString = null;
            foreach ( var e in Elements)
            {
                configString += e.DataString;
            }

            // One ^XA...^XZ pair wraps every fragment, so all elements land on a single label; an
            // empty list sends only "^XA^XZ".
            _printer.Connection.Write(Encoding.UTF8.GetBytes("^XA" + configString + "^XZ"));
            _printer.Connection.Close();
        }



        public bool PrintMTDProductionLabel(MTDProductionLabel label)
        {
            try
            {
                // The result is not checked, so if discovery fails, a printer stored by an earlier
                // call is still used.
                FindAndConnect();
                if (_printer == null) return false;
                BarcodeElement barcode = new BarcodeElement();
                barcode.Margin = new System.Drawing.Point(10, 10);
                barcode.Barcode = label.RobotSerialNumber;
                StringElementBlock stringElements = new StringElementBlock();
                // Places the text block below the barcode: y = 10 + 100 + 10 = 120 with the
                // barcode defaults.
                stringElements.Margin = new Point(10,10 + barcode.Size.Height + barcode.Margin.Y);

                stringElements.StringBlock.Add("Robot S/N : " + label.RobotSerialNumber);
                stringElements.StringBlock.Add("Test : " + label.Test);
                stringElements.StringBlock.Add("Command : " + label.Command);
                stringElements.StringBlock.Add("Tolerances : " + label.Tolerances);
                stringElements.StringBlock.Add("Station Name : " + label.StationName);
                stringElements.StringBlock.Add("Date : " + label.Date);
                stringElements.StringBlock.Add("Mainboard S/N : " + label.MainboardSerialNumber);
               
                

                Elements.Add(barcode);
                Elements.Add(stringElements);
                Print();
                // Cleared so the next label does not reprint these elements; an exception also
                // clears them and returns false.
                Elements.Clear();
                return true;

            }
            catch (Exception)
            {
                Elements.Clear();
                return false;
            }
           
        }
    }
}
