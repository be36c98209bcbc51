/*
 * Checks that a production label built from a robot serial number and a test name reaches the
 * discovered USB printer as one ZPL label, framed by ^XA and ^XZ and showing both values.
 */
using System.Linq;
using System.Text;
using LabelPrinter;
using Zebra.Sdk.Printer.Discovery;
using Xunit;
using static Server.GlobalVariables;

namespace RoboTests.Tests
{
    public class LabelPrinterTests
    {
        [Fact]
        public void Production_label_is_sent_to_the_one_printer_found_as_one_ZPL_label()
        {
            var printer = new DiscoveredUsbPrinter("usb1");
            // The printer is registered with the discoverer before the print call, so the print
            // has a printer to find.
            UsbDiscoverer.AddPrinter(printer);

            bool printed = new ZebraPrinterAPI().PrintMTDProductionLabel(new MTDProductionLabel { RobotSerialNumber = "SN42", Test = "Drive" });

            Assert.True(printed);
            // Single fails unless exactly one payload went over the printer's connection, so a
            // label split over several sends fails here.
            var zpl = Encoding.UTF8.GetString(printer.GetConnection().Sent.Single());
            Assert.StartsWith("^XA", zpl);
            Assert.EndsWith("^XZ", zpl);
            Assert.Contains("Robot S/N : SN42", zpl);
            Assert.Contains("Test : Drive", zpl);
        }
    }
}
