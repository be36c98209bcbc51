/*
 * Describes a released client version: four numeric version parts, release date, user id, download
 * link, a mandatory flag and comments.
 */
using System;

namespace DTO.Read
{
    public class Client
    {
        public string Name { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int BuildVersion { get; set; }

        public int RevisionVersion { get; set; }

        public DateTime ReleaseDate { get; set; }

        public int UserId { get; set; }

        public String DownloadLink { get; set; }

        public bool IsMandatory { get; set; }

        public string Comments { get; set; }
    }
}
