// Stand-in for Zebra.Sdk.Printer.Discovery (Zebra's printer SDK, not served here): USB discovery
// that finds no printer unless one is added with UsbDiscoverer.AddPrinter.
using System.Collections.Generic;
using System.Linq;
using Zebra.Sdk.Comm;

namespace Zebra.Sdk.Printer.Discovery
{
    public class ZebraPrinterFilter
    {
    }

    public class DiscoveredUsbPrinter
    {
        private readonly Connection _connection = new Connection();

        public DiscoveredUsbPrinter(string address) { Address = address; }

        public string Address { get; }

        /// <summary>The same connection every time, so what was sent can be read back from it.</summary>
        public Connection GetConnection() => _connection;
    }

    public static class UsbDiscoverer
    {
        private static readonly List<DiscoveredUsbPrinter> _printers = new List<DiscoveredUsbPrinter>();

        /// <summary>Plugs a printer into the stand-in's USB.</summary>
        public static void AddPrinter(DiscoveredUsbPrinter printer)
        {
            lock (_printers)
                _printers.Add(printer);
        }

        public static List<DiscoveredUsbPrinter> GetZebraUsbPrinters(ZebraPrinterFilter filter)
        {
            lock (_printers)
                return _printers.ToList();
        }
    }
}
