// Stand-in for Zebra.Sdk.Printer (Zebra's printer SDK, not served here): a ZPL printer that
// stores no label formats.
using System;
using Zebra.Sdk.Comm;

namespace Zebra.Sdk.Printer
{
    public enum PrinterLanguage
    {
        ZPL,
        CPCL
    }

    public class ZebraPrinter
    {
        internal ZebraPrinter(Connection connection) { Connection = connection; }

        public Connection Connection { get; }
        public PrinterLanguage PrinterControlLanguage => PrinterLanguage.ZPL;

        /// <summary>The stored files with those extensions: the stand-in stores none.</summary>
        public string[] RetrieveFileNames(string[] extensions) => new string[0];
    }

    public static class ZebraPrinterFactory
    {
        /// <summary>Needs an open connection, as the printer is asked for its language.</summary>
        public static ZebraPrinter GetInstance(Connection connection)
        {
            if (!connection.Connected)
                throw new InvalidOperationException("The printer connection is not open.");
            return new ZebraPrinter(connection);
        }
    }
}
