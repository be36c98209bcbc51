/*
 * Describes a product software build: name, build and creation dates, download link, major and
 * minor numbers for the controller, monitor and UI, and boot numbers for the controller and UI.
 */
using System;

namespace DTO.Read
{
    public class ProductSWVersion
    {
        public string Name { get; set; }
        public DateTime BuildDate { get; set; }
        public string DownloadLink { get; set; }
        public int ControllerMajorVersion { get; set; }
        public int ControllerMinorVersion { get; set; }
        public int MonitorMajorVersion { get; set; }
        public int MonitorMinorVersion { get; set; }
        public int UimajorVersion { get; set; }
        public int UiminorVersion { get; set; }
        public int ControllerBootVersion { get; set; }
        public int UibootVersion { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
